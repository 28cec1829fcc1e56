/*
 * Wraps a parameterless ButtonAction as a tk2d handler: Adapt stores the action, and Invoke
 * ignores the button and calls it.
 */
using System;

[Serializable]
internal sealed class ButtonInvokeAdapter {
	
	private ButtonAction handler;
	
	public ButtonInvokeAdapter(ButtonAction from) {
		this.handler = from;
	}
	
	public void Invoke(tk2dButton source) {
		handler.Invoke();
	}
	
	public static tk2dButton.ButtonHandlerDelegate Adapt(ButtonAction from) {
		return new tk2dButton.ButtonHandlerDelegate(new ButtonInvokeAdapter(from).Invoke);
	}
}
