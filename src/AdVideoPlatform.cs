/*
 * Contract each ad network adapter implements; AdVideoManager calls Init with its reward handler,
 * stored in callback, then queries availability and shows videos.
 */
using UnityEngine;

public abstract class AdVideoPlatform {

    public abstract void Init(onRewarderVideoViewed _callb);
    public abstract bool isRewardedVideoAvailable();
    public abstract bool isAdVideoAvailable();
    public abstract void showRewardedVideo();
    public abstract void showAdVideo();
    public abstract void onApplicationPause(bool pause);
    public AdVideoPlatform.onRewarderVideoViewed callback = null;
    public delegate void onRewarderVideoViewed(string name, int amount);

}
