using UnityEngine;

#if UNITY_ANDROID
public abstract class InAppCore : InAppAndroid {
	protected InAppCore() { }
}
#elif UNITY_IOS
public abstract class InAppCore : InAppCoreIOS {
	protected InAppCore() { }
}
#else
public abstract class InAppCore : InAppCoreEditor {
	protected InAppCore() { }
}
#endif
