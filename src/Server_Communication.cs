using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System.Text;

[System.Serializable]
public class Server_Communication : MonoBehaviour {
	/// <summary>
	/// Request names are taken from index 0 first, so the list behaves as a FIFO queue; names must
	/// match a switch case exactly, or they are removed and ignored.
	/// </summary>
	public List<string> cola;
	/// <summary>
	/// Set while the queue is being drained so that a second call to Next_Communication returns
	/// without dispatching anything.
	/// </summary>
	public bool working;
	/// <summary>
	/// Refreshed from the save game before every dispatch; the coroutines build their "/users/{id}"
	/// paths from it.
	/// </summary>
	public int user_id;

	public virtual void Start () {
		this.cola = new List<string>();
	}

	/// <summary>
	/// Dispatch does not wait for replies: StartCoroutine runs each request only up to its first
	/// yield, so several requests can be in flight at once.
	/// </summary>
	public virtual void Next_Communication () {
		string first = null;
		if (this.working) {
			return;
		}
		while (this.cola.Count > 0) {
			this.working = true;
			first = this.cola [0];
			this.cola.RemoveAt (0);
			GameManager.sgm.Retrieve ();
			this.user_id = SaveGame_Manager.sg.user_id;
			// With no stored id, every remaining queued request is dropped and only Login is
			// attempted, so no request is sent with id 0 in its path.
			if (this.user_id == 0) {
				StartCoroutine (this.Login ());
				this.cola.Clear ();
			} else {
				switch (first) {
				case "Login":
					StartCoroutine (this.Login ());
					break;
				case "SendFb":
					StartCoroutine (this.SendFb ());
					break;
				case "SendFriends":
					StartCoroutine (this.SendFriends ());
					break;
				case "GetFriendsScores":
					StartCoroutine (this.GetFriendsScores ());
					break;
				case "SendStats":
					StartCoroutine (this.SendStats ());
					break;
				case "GetStats":
					StartCoroutine (this.GetStats ());
					break;
				case "SendSaveGame":
					StartCoroutine (this.SendSaveGame ());
					break;
				case "GetSaveGame":
					StartCoroutine (this.GetSaveGame ());
					break;
				}
			}
			this.Next_Communication ();
		}
		this.working = false;
	}

	/// <summary>
	/// A null query gives a GET whose token is the MD5 of the salt plus the service path; otherwise
	/// it is a JSON POST whose token also covers the body. Only the path and body are hashed, never
	/// the token query string itself. The WWW is returned already started, so callers just yield
	/// it.
	/// </summary>
	public virtual WWW Server_Query (string service, JSONClass query) {
		WWW www = null;
		var encoding = new UTF8Encoding();
		var headers = new Dictionary<string, string>();
		headers.Add ("Content-Type", "application/json");
		string token = null;
		if (query == null) {
			token = Md5.Md5Sum(("SERVER_TOKEN_SALT_PLACEHOLDER" + service));
			print(service);
			www = new WWW(((RenmetraConfiguration.GAME_SERVER + service) + "?token=") + token);
		} else {
			var data = query.ToString ();
			// Spaces are stripped only for hashing, and spaces inside string values are removed
			// too; the body actually sent is the unmodified query.ToString(), so the server must
			// strip spaces the same way before comparing.
			data = data.Replace (" ", string.Empty);
			token = Md5.Md5Sum (("SERVER_TOKEN_SALT_PLACEHOLDER" + service) + (data));
			www = new WWW (((RenmetraConfiguration.GAME_SERVER + service) + "?token=") + token, encoding.GetBytes(query.ToString()), headers);
			print(((RenmetraConfiguration.GAME_SERVER + service) + "?token=") + token);
		}
		return www;
	}

	/// <summary>
	/// Rebuilds the text the server signed: the "response" node is reserialized, the quoted
	/// literals "true", "false" and "null" are unquoted, and spaces are removed. For example,
	/// {"success":"true"} becomes {"success":true} before hashing. The token is compared after its
	/// own quotes are stripped.
	/// </summary>
	public virtual bool CheckResponse (JSONClass response) {
		var data = response ["response"].ToString ();
		data = data.Replace ("\"true\"", "true");
		data = data.Replace ("\"false\"", "false");
		data = data.Replace ("\"null\"", "null");
		data = data.Replace (" ", string.Empty);
		if (response ["token"].ToString ().Replace ("\"", string.Empty) == Md5.Md5Sum ("SERVER_TOKEN_SALT_PLACEHOLDER" + data)) {
			return true;
		} else {
			print("Malformed Response");
			return false;
		}
	}

	/// <summary>
	/// Runs only when no id is stored yet, so repeated Login requests are harmless once an id
	/// exists.
	/// </summary>
	public virtual IEnumerator Login () {
		if (GameManager.game_profile != "Adult" || SaveGame_Manager.sg.user_id != 0) {
			yield break;
		}
		var query = new JSONClass();
		query["phone_id"] = SystemInfo.deviceUniqueIdentifier;
		var www = Server_Query ("/users/login", query);
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			print("Login Error: " + www.error);
			yield break;
		}
		var response = new JSONClass ();
		response = (JSONClass)JSON.Parse(www.text);
		if (this.CheckResponse (response)) {
			response = (JSONClass)JSON.Parse (response ["response"].ToString ());
			// Only a positive id is accepted; the save game is reloaded, updated and stored in
			// that order.
			if (response ["id"].AsInt > 0) {
				GameManager.sgm.Retrieve ();
				SaveGame_Manager.sg.user_id = response ["id"].AsInt;
				GameManager.sgm.Store ();
				print("User_id saved");
			}
		}
	}

	public virtual IEnumerator SendFb () {
		// Proceeds only when the pending marker equals the MD5 of the current Fb_Id plus the local
		// salt; clearing the marker on success stops the id from being sent again.
		if (GameManager.game_profile != "Adult" || (PlayerPrefs.GetString ("new_fb_id", string.Empty) != 
		    Md5.Md5Sum (PlayerPrefs.GetString ("Fb_Id", string.Empty) + "LOCAL_HASH_SALT_PLACEHOLDER"))) {
			yield break;
		}
		var query = new JSONClass();
		query["facebook_id"] = PlayerPrefs.GetString ("Fb_Id", string.Empty);
		var www = Server_Query (("/users/" + this.user_id) + "/facebook", query);
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			print("SendFb Error: " + www.error);
			yield break;
		}
		var response = new JSONClass ();
		response = (JSONClass)JSON.Parse(www.text);
		if (this.CheckResponse (response)) {
			response = (JSONClass)JSON.Parse (response ["response"].ToString());
			// When the server answers with a different id than the one sent in the path, that id
			// replaces the stored user id.
			if (response ["id"].AsInt != this.user_id) {
				SaveGame_Manager.sg.user_id = response ["id"].AsInt;
				GameManager.sgm.Store ();
				print("New user id");
			}
			print("Fb Id saved on server");
			PlayerPrefs.SetString ("new_fb_id", string.Empty );
		}
	}

	public virtual IEnumerator SendFriends () {
		string new_friends = PlayerPrefs.GetString ("new_friends", string.Empty);
		string friends_ids_str = PlayerPrefs.GetString ("Friends_Ids", string.Empty);
		// Same marker scheme as SendFb. Friends_Ids is '$'-separated, so "a$b" becomes ["a","b"];
		// an empty marker skips the request.
		if (new_friends == string.Empty || GameManager.game_profile != "Adult" || 
			new_friends != Md5.Md5Sum (friends_ids_str + "LOCAL_HASH_SALT_PLACEHOLDER")) {
			yield break;
		}
		var query = new JSONClass();
		var friends_list = new JSONArray();
		var friends_ids = friends_ids_str.Split('$');
		for (var i = 0; i < friends_ids.Length; i++) {
			friends_list.Add (new JSONData(friends_ids [i]));
		}
		query["facebook_ids"] = friends_list;
		var www = Server_Query (("/users/" + this.user_id) + "/friends", query);
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			print("Send Friends Error: " + www.error);
			yield break;
		}
		var response = new JSONClass ();
		response = (JSONClass)JSON.Parse(www.text);
		if (this.CheckResponse (response)) {
			response = (JSONClass)JSON.Parse (response ["response"].ToString());
			if (response ["success"].AsBool == true) {
				PlayerPrefs.SetString ("new_friends", string.Empty);
				print("new_friends saved on server");
			}
		}
	}

	/// <summary>
	/// The reply's inner "response" is an array rather than an object. An empty array leaves the
	/// cached friends list untouched, while a non-empty one replaces it entirely.
	/// </summary>
	public virtual IEnumerator GetFriendsScores() {
		if (GameManager.game_profile != "Adult" || PlayerPrefs.GetString ("Friends_Ids", string.Empty) == string.Empty) {
			yield break;
		}
		var www = Server_Query (("/users/" + this.user_id) + "/friends/scores", null);
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			print("GetFriendsScores Error: " + www.error);
			yield break;
		}
		var my_response = new JSONClass ();
		my_response = (JSONClass)JSON.Parse(www.text);
		if (this.CheckResponse (my_response)) {
			var response = new JSONArray ();
			response = (JSONArray)JSON.Parse (my_response ["response"].ToString());
			if (response.Count > 0) {
				SaveGame_Manager.friends_info_list.Clear ();
				var i = 0;
				while (i < response.Count) {
					var aux_friend_info = new FriendInfo ();
					aux_friend_info.id_friend = (string)response[i]["facebook_id"];
					// Friends whose score is null are left out of the list rather than added with
					// empty points.
					if (response[i]["score"].ToString ().Replace ("\"", string.Empty) != "null") {
						// The score string is parsed into the save manager's working array (12 by
						// 4), which ArrayCastInt then converts to integers for this friend.
						GameManager.sgm.StringToArray ((string)response[i]["score"], 12, 4);
						aux_friend_info.minigame_puntos = GameManager.sgm.ArrayCastInt (12, 4);
						SaveGame_Manager.friends_info_list.Add (aux_friend_info);
					}
					i++;
				}
				GameManager.sgm.SerializeFriendsList ();
			}
		}
	}

	public virtual IEnumerator SendStats () {
		// Send_Stats acts as a dirty flag: a non-zero value means there are stats to upload, and
		// it is reset to 0 only after the server reports success.
		if (GameManager.game_profile != "Adult" || PlayerPrefs.GetInt("Send_Stats", 0) == 0) {
			yield break;
		}
		Stats_Helper statsHelper = (Stats_Helper)ScriptableObject.CreateInstance (typeof(Stats_Helper));
		float[] porcentaje_vals = statsHelper.GetStats();
		var query = new JSONClass();
		var stats = new JSONClass();
		stats["memory"] = this.RoundStat (porcentaje_vals [0]);
		stats["agility"] = this.RoundStat (porcentaje_vals [1]);
		stats["perception"] = this.RoundStat (porcentaje_vals [2]);
		stats["logic"] = this.RoundStat (porcentaje_vals [3]);
		stats["mean"] = this.RoundStat (porcentaje_vals [4]);
		query["stats"] = stats;
		query["score"] = GameManager.sgm.GetScoresString();
		var www = Server_Query (("/users/" + this.user_id), query);
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			print("Send_Stats WWW Error: " + www.error);
			yield break;
		}
		var response = new JSONClass ();
		response = (JSONClass)JSON.Parse(www.text);
		if (this.CheckResponse (response)) {
			response = (JSONClass)JSON.Parse (response ["response"].ToString());
			if (response ["success"].AsBool == true) {
				PlayerPrefs.SetInt("Send_Stats", 0);
			}
		}
	}

	/// <summary>
	/// Scales to thousandths and rounds, sending an integer string, e.g. 0.4567 becomes 456.7 and
	/// then "457".
	/// </summary>
	public virtual string RoundStat (float val) {
		return Mathf.Round(val * 1000).ToString();
	}

	public virtual IEnumerator GetStats () {
		if (GameManager.game_profile != "Adult") {
			yield break;
		}
		var www = Server_Query (("/users/" + this.user_id) + "/computed_stats", null);
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			print("Get_Stats Error: " + www.error);
			yield break;
		}
		var response = new JSONClass();
		response = (JSONClass)JSON.Parse(www.text);
		if (this.CheckResponse (response)) {
			response = (JSONClass)JSON.Parse (response ["response"].ToString());
			GameManager.sgm.Retrieve();
			// The global average divides by total minus one, e.g. total 11 divides each sum by 10;
			// when the adjusted total is not positive, the previous global column is kept.
			var total = response["global"]["total"].AsFloat - 1;
			if (total > 0) {
				// Column 0 of stats holds the global values and column 1 the friends' values; rows
				// 0 to 4 are memory, agility, perception, logic and mean.
				SaveGame_Manager.sg.stats[0,0] = response["global"]["memory"].AsFloat / total;
				SaveGame_Manager.sg.stats[1,0] = response["global"]["agility"].AsFloat / total;
				SaveGame_Manager.sg.stats[2,0] = response["global"]["perception"].AsFloat / total;
				SaveGame_Manager.sg.stats[3,0] = response["global"]["logic"].AsFloat / total;
				SaveGame_Manager.sg.stats[4,0] = response["global"]["mean"].AsFloat / total;
			}
			// Friends' sums are divided by the unadjusted total.
			total = response["friends"]["total"].AsFloat;
			if (total > 0) {
				SaveGame_Manager.sg.stats[0,1] = response["friends"]["memory"].AsFloat / total;
				SaveGame_Manager.sg.stats[1,1] = response["friends"]["agility"].AsFloat / total;
				SaveGame_Manager.sg.stats[2,1] = response["friends"]["perception"].AsFloat / total;
				SaveGame_Manager.sg.stats[3,1] = response["friends"]["logic"].AsFloat / total;
				SaveGame_Manager.sg.stats[4,1] = response["friends"]["mean"].AsFloat / total;
			}
			GameManager.sgm.Store();
		}
	}

	public virtual IEnumerator SendSaveGame () {
		// This is the one coroutine not restricted to the "Adult" profile; it sends both stored
		// game states.
		if (PlayerPrefs.GetInt("Send_Savegame", 0) != 1) {
			yield break;
		}
		var sg_adult = PlayerPrefs.GetString ("GameStateAdult", string.Empty);
		// A missing kid state is sent as "|" while a missing adult state is sent as an empty
		// string.
		var sg_kid = PlayerPrefs.GetString ("GameStateKid", "|");
		var query = new JSONClass();
		var games = new JSONClass();
		games["adult"] = sg_adult;
		games["kid"] = sg_kid;
		query["games"] = games;
		var www = Server_Query (("/users/" + this.user_id), query);
		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			print("SendSaveGame Error: " + www.error);
			yield break;
		}
		var response = new JSONClass ();
		response = (JSONClass)JSON.Parse(www.text);
		if (this.CheckResponse (response)) {
			response = (JSONClass)JSON.Parse (response ["response"].ToString());
			if (response ["success"].AsBool == true) {
				PlayerPrefs.SetInt("Send_Savegame", 0);
				print("Game saved on server");
			}
		}
	}

	public virtual IEnumerator GetSaveGame () {
		// Downloads only for the "Adult" profile after a social login, and only the adult game
		// string is used.
		if (GameManager.game_profile == "Adult" && PlayerPrefs.GetInt ("Social_Login", 0) == 1) {
			var www = Server_Query (("/users/" + this.user_id) + "/games", null);
			yield return www;
			if (!string.IsNullOrEmpty (www.error)) {
				print("GetSaveGame Error: " + www.error);
				yield break;
			}
			var response = new JSONClass();
			response = (JSONClass)JSON.Parse(www.text);
			if (this.CheckResponse (response)) {
				response = (JSONClass)JSON.Parse (response ["response"].ToString());
				GameManager.sgm.Retrieve();
				// The quotes SimpleJSON adds when serializing are stripped before the string is
				// handed to Retrieve_Aux, which runs after a normal Retrieve; MixSavegames then
				// combines the two.
				GameManager.sgm.Retrieve_Aux (response ["games"]["adult"].ToString ().Replace ("\"", string.Empty));
				GameManager.sgm.MixSavegames();
			}
		}
	}
}
