using System;

/// <summary>
/// A parameterless button handler, adapted to tk2d by ButtonInvokeAdapter.
/// </summary>
[Serializable]
public delegate void ButtonAction();
