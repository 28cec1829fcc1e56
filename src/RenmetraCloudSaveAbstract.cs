using UnityEngine;

/// <summary>
/// Base of a game's cloud-save handler: the game says what to do when a save or a load ends, and
/// which of two competing saves to keep.
/// </summary>
public abstract class RenmetraCloudSaveAbstract : MonoBehaviour {

    public abstract void OnSaveEvent(string data, bool success);

    public abstract void OnLoadEvent(string data, bool success);

    /// <summary>
    /// Returns the save data to keep.
    /// </summary>
    public abstract string CloudResolveConflict(RenmetraSaveResponse response);
}
