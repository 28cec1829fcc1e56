/*
 * Connects the game to Facebook and keeps a local copy of the player's social data. Awake starts
 * the SDK. Once it is ready and the player is logged in, or after a successful login, a Graph
 * query fetches the player and up to twenty friends. Its callback caches profile pictures as PNG
 * files and stores the player and friend IDs, with hashes of them, in PlayerPrefs. Each picture
 * download is a Graph lookup that yields an image URL, then a coroutine that fetches it. Awake
 * must run first, since every picture path builds on friendPicsDir set there.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;


namespace Facebook.Unity  {
        
    public class FacebookController : MonoBehaviour {
        /// <summary>
        /// Friend entries from the last Graph response. The field is static, so all instances share
        /// it, and each APICallback replaces it.
        /// </summary>
        private static List<object> friends = null;
        /// <summary>
        /// Graph path asking for the player's id and first name, plus at most 20 friends with only
        /// their ids.
        /// </summary>
        private string meQueryString = "/me?fields=id,first_name,friends.limit(20).fields(id)";
        
        private string friendPicsDir = string.Empty;
        
        private void Awake()
        {
            // Built with a trailing separator so file names can be appended directly, e.g.
            // persistentDataPath/friendPics/me.png.
            friendPicsDir = Application.persistentDataPath + Path.DirectorySeparatorChar + "friendPics" + Path.DirectorySeparatorChar;
            
            if (!FB.IsInitialized) {
					// OnHideUnity is the SDK's hook for pausing the game while its own UI covers
					// it.
					FB.Init(InitCallback, OnHideUnity);
				} else {
					// Already initialized, signal an app activation App Event
					FB.ActivateApp();
				}

        }

		void Start () {

        }
		
		void Update () {
        
           
		}
        
        public void FbInit()
        {
        }
        
        
        private void InitCallback() 
        {
            print("InitCallback");
            // Init reports back here even when it fails, so the flag is checked again rather than
            // assumed.
            if (FB.IsInitialized) {
                    // Signal an app activation App Event
                    FB.ActivateApp();
                    // Continue with Facebook SDK
                    if(FB.IsLoggedIn)
                    {
                        // A session restored from an earlier run refreshes friend data without the
                        // player logging in again.
                        GetFriendsInfo();

                    }
            } else {
                    Debug.Log("Failed to Initialize the Facebook SDK");
            }
        }
        

        private void OnHideUnity(bool isGameShown) {
            
            print("OnHideUnity");
            
            if (!isGameShown) {
                // Pause the game - we will need to hide
                Time.timeScale = 0;
            } else {
                // Resume the game - we're getting focus again
                Time.timeScale = 1;
            }
        }

        public void Login() 
        {
            var perms = new List<string>() {"publish_actions"};
         
            FB.LogInWithPublishPermissions (perms, AuthCallback);
            
        }
        
        
        
        private void AuthCallback (IResult result) 
        {
            // The result argument is not inspected. Success is judged only from FB.IsLoggedIn, so
            // a cancelled login and a failed one both reach the else branch.
            if (FB.IsLoggedIn) {
                var aToken = AccessToken.CurrentAccessToken;
                Debug.Log(aToken.UserId);
                
                foreach (string perm in aToken.Permissions) {
                     Debug.Log(perm);
                 }
                
                 print("Logged in. ID: " + aToken.UserId);
                 
                 // The account data is rewritten and Connect is tracked only when the ID differs
                 // from the stored one, so logging in again as the same user sends no second
                 // event.
                 if(PlayerPrefs.GetString ("Fb_Id", string.Empty) != aToken.UserId)
			    {
                     PlayerPrefs.SetInt("Social_Login", 1);
				     PlayerPrefs.SetString ("Fb_Id", aToken.UserId);
                     // The MD5 of the user ID with a fixed suffix appended is kept beside the
                     // plain ID.
                     PlayerPrefs.SetString ("new_fb_id", Md5CS.Md5Sum(aToken.UserId+"LOCAL_HASH_SALT_PLACEHOLDER"));
                     
                     print("New FB User");
				     
                     Tracker.trackEvent("Facebook","Evento","Connect");
                     
			     }
                 
                 // Friends are refreshed after every successful login, whether or not the account
                 // changed.
                 GetFriendsInfo();
                 
                } 
                else 
                {
                    Debug.Log("User cancelled login");
                }
        }
        
        
        
        public void Logout() {
            
            if(FB.IsLoggedIn)
            {
                FB.LogOut();
                // This only runs while logged in. It clears the stored account and friend list, so
                // the next login counts as a new user.
                PlayerPrefs.SetInt("Social_Login", 0);
                
                PlayerPrefs.DeleteKey("Fb_Id");
                PlayerPrefs.DeleteKey("Friends_Ids");
                
                PlayerPrefs.DeleteKey("Friends_Check");
                
            }
            
            
        }

        public void InviteFriends(string invite_title, string invite_text) 
        {
            // After the message come: no target recipients, no filters or excluded IDs, a cap of
            // 50 recipients, empty data, then the title.
            FB.AppRequest(invite_text, null, null, null,
            50, //max_recipients, 
            "", //data,
            invite_title,
            appRequestCallback);
            
            // The event is tracked when the dialog opens, before the player sends or cancels.
            Tracker.trackEvent("Facebook","Button", "Invite");
        }
        

        public void PostToWall() 
        {
             
        // The post content comes from PlayerPrefs, which must be filled before this call.
        string link_title_ = PlayerPrefs.GetString ("link_title", string.Empty);
        string text_ = PlayerPrefs.GetString ("text", string.Empty);
        string url_link_ = PlayerPrefs.GetString ("url_link", string.Empty);
        string pic_link_ = PlayerPrefs.GetString ("pic_link", string.Empty);
        
         // pic_link must hold an absolute URI; with the empty default, the Uri constructor throws
         // before FeedShare runs.
         FB.FeedShare(
                string.Empty, 
	            null, 
	            string.Empty, 
	            link_title_, 
	            text_, 
	            new Uri(pic_link_), 
	            string.Empty,
	            PostToWallCallBack);
            
        }
        
        private void PostToWallCallBack (IShareResult result) 
        {
        }

        private void appRequestCallback (IAppRequestResult result)
        {
            UnityEngine.MonoBehaviour.print ("appRequestCallback");
            
            if(result != null)
            {
                var dict = (result.ResultDictionary) as Dictionary<string, object>;
                
                object obj = 0;
                
                // "cancelled" is checked first, so a dictionary holding both keys counts as
                // cancelled. With neither key, nothing is printed.
                if(dict != null && dict.TryGetValue ("cancelled", out obj))
                {
                    UnityEngine.MonoBehaviour.print ("Request cancelled");
                }
                else if(dict != null && dict.TryGetValue ("request", out obj)) 
                {
                    UnityEngine.MonoBehaviour.print ("Request sent");
                }
            }
        }
        
        
        //GET USER INFORMATION--------------------------------------------------
        
        private void GetFriendsInfo () {
            FB.API(meQueryString, HttpMethod.GET, APICallback);
        }
        
        
        private void APICallback (IResult result) {
            
            List<string> strFriendsList = new List<string>();
            
            Util.Log ("APICallback");
            
            // The folder is created on demand because the picture writes below expect it to exist.
            DirectoryInfo folderDir = new DirectoryInfo(friendPicsDir);
			
            if(!folderDir.Exists)
            {
                Debug.Log("Creating subdirectory");
                folderDir.Create();
            }
            
            print("API Result");
            print(result.RawResult);
            
            // The shared friends list is replaced wholesale by the entries parsed from this
            // response.
            friends = Util.DeserializeJSONFriends(result.ResultDictionary as Dictionary<string, object>);
            
            // Pictures already on disk are not downloaded again, so a changed profile picture
            // keeps its cached file until that file is deleted.
            if (!File.Exists(friendPicsDir + "me.png"))
            {
                LoadPictureAPI(Util.GetPictureURL("me", 64, 64), MyPictureCallback);
            }

            foreach (object obj in friends) {
                var dict = (Dictionary<string, object>)obj;
                // Each entry must be a dictionary with a string "id". friendId is declared per
                // iteration, so each download callback writes under its own friend's file name.
                var friendId = (string)dict ["id"];
                
                strFriendsList.Add(friendId);
                
                if (!File.Exists(friendPicsDir + friendId + ".png"))
                {
                    LoadPictureAPI(Util.GetPictureURL(friendId, 64, 64), delegate (Texture2D pictureTexture) {
                        if (pictureTexture != null) 
                        {
                            File.WriteAllBytes(friendPicsDir + friendId + ".png", pictureTexture.EncodeToPNG());
                        }
                        
                    });
                }
            }
            
            
            
            // When the response has no friends, Friends_Ids keeps its previous value.
            if(strFriendsList.Count > 0)
            {
                  //SAVE FRIENDS IDS ON STRING            
                   string friends_ids_string = string.Join ("$",strFriendsList.ToArray()); // convert list to string
                   
                   // IDs are joined with "$", so 11, 22, 33 become "11$22$33". The store and hash
                   // run only when this string changes, and a new order alone counts as a change.
                   if(PlayerPrefs.GetString("Friends_Ids", string.Empty) != friends_ids_string)
                   {
                       PlayerPrefs.SetString("Friends_Ids", friends_ids_string);
                       
                       PlayerPrefs.SetString("new_friends", Md5CS.Md5Sum(friends_ids_string+"LOCAL_HASH_SALT_PLACEHOLDER"));
                   }
            }
                     
        }
        
        
        /// <summary>
        /// Shared signature of MyPictureCallback and the inline friend callback, each given the
        /// downloaded texture.
        /// </summary>
        private delegate void LoadPictureCallback(Texture2D texture);
        
        
        private void MyPictureCallback(Texture2D texture) 
        {
            Util.Log("MyPictureCallback");
            
            if(texture != null)
            {
                // The file is written only when a texture arrives. Until then its absence makes
                // APICallback request it again.
                File.WriteAllBytes(friendPicsDir + "me.png", texture.EncodeToPNG());
            }
        }
        

        private IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback) {
            
            WWW www = new WWW(url);
            // Yielding the WWW suspends the coroutine until the download finishes.
            yield return www;
            
            // The callback runs before Dispose, so it reads the texture while the request is still
            // alive.
            callback(www.texture);
            www.Dispose();
        }
        
        
        private void LoadPictureAPI(string url, LoadPictureCallback callback) 
        {
            // First asks the Graph API for the picture resource, then downloads the image it
            // points to.
            FB.API(url, HttpMethod.GET, result => {
                    
                if (result.Error != null) {
                    Util.LogError(result.Error);
                    // On error the callback is not invoked, so no file is written and the picture
                    // is requested again on the next friends refresh.
                    return;
                }

                // The Graph API sometimes returns the URL directly
                // and sometimes returns the information in a data dictionary
                var imageUrl = Util.DeserializePictureURLString(result.ResultDictionary as Dictionary<string, object>);

                // StartCoroutine ties the download to this component's lifetime.
                StartCoroutine(LoadPictureEnumerator(imageUrl, callback));
                return;
            });
        }

        // Support for loading friends/profiles picture via URL for re-use in the app
        private void LoadPictureURL(string url, LoadPictureCallback callback) {
            // Skips the Graph lookup and downloads straight from the given URL.
            StartCoroutine(LoadPictureEnumerator(url, callback));
        }
        

        //END--------------------------------------
        

                
    }   

   
}
