/// <summary>
/// Keeps the player's progress in a static SaveGame and persists it to PlayerPrefs as one
/// '$'-separated text record, keyed by the current GameManager profile, with an MD5 of the payload
/// plus a fixed suffix placed in front as a check. Store builds the record field by field, and
/// Retrieve and Retrieve_Aux split it in the same order, verify the hash, and rebuild the 2D
/// tables. They rebuild those tables through the shared auxArray buffer: StringToArray fills text
/// cells and ArrayCastInt or ArrayCastFloat converts them. MixSavegames merges a second record,
/// loaded into sg_aux, into sg by keeping the larger value per cell, and raises a PlayerPrefs flag
/// when local data was ahead. Friend scores use the same hashed format, stored as '%'-separated
/// records under one key. Start must run first, since it allocates auxArray, the static sg and the
/// friends list.
/// </summary>
[System.Serializable()]
public class SaveGame_Manager : UnityEngine.MonoBehaviour {
    [System.NonSerialized]
    public static SaveGame_Manager saveGame_Manager;
    
    [System.NonSerialized]
    public static SaveGame sg;
    
    /// <summary>
    /// Second progress record, filled by Retrieve_Aux from a caller-supplied string and read by
    /// MixSavegames; it is null until Retrieve_Aux has run.
    /// </summary>
    private SaveGame sg_aux;
    
    /// <summary>
    /// Scratch text grid shared by StringToArray and the ArrayCast methods. Each parse writes it
    /// and then converts it at once, so the two calls must stay paired, and its 12x4 size caps
    /// every table parsed through it.
    /// </summary>
    public string[,] auxArray;
    
    /// <summary>
    /// Number of minigame rows the loops cover; it must not exceed 12, the first dimension of the
    /// tables and of auxArray.
    /// </summary>
    private int numGames;
    
    [System.NonSerialized]
    public static System.Collections.Generic.List<FriendInfo> friends_info_list;
    
    public SaveGame_Manager() {
        this.numGames = 12;
    }
    
    /// <summary>
    /// Creates a GameObject carrying this component the first time it is asked for while none is
    /// registered.
    /// </summary>
    public static SaveGame_Manager Instance() {
        if (saveGame_Manager == null) {
            UnityEngine.GameObject default_saveGame_Manager = new UnityEngine.GameObject("Default SaveGame_Manager");
            saveGame_Manager = ((SaveGame_Manager)(default_saveGame_Manager.AddComponent(typeof(SaveGame_Manager))));
        }
        return saveGame_Manager;
    }
    
    public static SaveGame_Manager GetInstance() {
        return Instance();
    }
    
    /// <summary>
    /// Order matters: auxArray and sg must exist before Retrieve parses into them, and the new
    /// SaveGame's version acts as the minimum stored version that Retrieve accepts.
    /// </summary>
    public virtual void Start() {
        this.numGames = 12;
        this.auxArray = new string[12, 4];
        sg = new SaveGame();
        this.Retrieve();
        friends_info_list = new System.Collections.Generic.List<FriendInfo>();
    }
    
    /// <summary>
    /// Replaces sg with defaults and writes them through Store. Energy defaults to 0 for difficulty
    /// 0 and -1 for difficulties 1 and 2, while every other counter table and the 5x2 stats start
    /// at 0.
    /// </summary>
    public virtual void ResetSaveGame() {
        print("Reset SG");
        sg = new SaveGame();
        sg.user_id = 0;
        sg.payed_version = 0;
        sg.extra_time = 0;
        sg.num_logins = 0;
        sg.game_profile = 0;
        sg.ultimo_minijuego = 0;
        sg.ultimo_dificultad = 0;
        sg.ultimo_energia = 0;
        for (int game = 0; (game < this.numGames); game++) {
            for (int difficulty = 0; (difficulty < 3); difficulty++) {
                if ((difficulty != 0)) {
                    sg.minigame_energia[game, difficulty] = -1;
                }
                else {
                    sg.minigame_energia[game, difficulty] = 0;
                }
                sg.minigame_aciertos[game, difficulty] = 0;
                sg.minigame_fallos[game, difficulty] = 0;
                sg.minigame_max_combo[game, difficulty] = 0;
                sg.minigame_infinite_record[game, difficulty] = 0;
                sg.minigame_played_times[game, difficulty] = 0;
                sg.minigame_ayudas[game, difficulty] = 0;
            }
        }
        for (int stat = 0; (stat < 5); stat++) {
            for (int column = 0; (column < 2); column++) {
                sg.stats[stat, column] = 0;
            }
        }
        sg.minigame_energia[0, 0] = 0;
        this.Store();
    }
    
    /// <summary>
    /// Loads the record for the current profile; other profile names leave sg unchanged. The stored
    /// text is 'hash$version$user_id$...$stats$', and fields are taken with Shift in exactly the
    /// order Store writes them, so both methods must change together.
    /// </summary>
    public virtual void Retrieve() {
        if (((GameManager.game_profile == "Adult") 
                    || (GameManager.game_profile == "Kid"))) {
            string savegame = UnityEngine.PlayerPrefs.GetString(("GameState" + GameManager.game_profile));
            UnityScript.Lang.Array save = ((UnityScript.Lang.Array)(savegame.Split(new char[] {
                            '$'})));
            // Strips the leading hash and its '$', so the remaining payload is the text the hash
            // was computed over.
            savegame = savegame.Replace((save[0] + "$"), string.Empty);
            // Shift removes the hash element here, so the next Shift yields the version.
            if ((Md5.Md5Sum((savegame + "SAVEGAME_SALT_PLACEHOLDER")) == ((string)(save.Shift())))) {
                int temp_version = int.Parse(((string)(save.Shift())));
                // A stored version older than the fresh sg's version is discarded: with sg.version
                // 3, a stored 2 resets to defaults, while a stored 3 or 4 is accepted and copied.
                if ((sg.version > temp_version)) {
                    this.ResetSaveGame();
                    return;
                }
                else {
                    sg.version = temp_version;
                }
                sg.user_id = int.Parse(((string)(save.Shift())));
                sg.payed_version = int.Parse(((string)(save.Shift())));
                // Scalar floats are read with the current culture, matching how Store concatenates
                // them, while tables go through the invariant-culture path.
                sg.extra_time = float.Parse(((string)(save.Shift())));
                sg.num_logins = int.Parse(((string)(save.Shift())));
                sg.game_profile = int.Parse(((string)(save.Shift())));
                sg.ultimo_minijuego = int.Parse(((string)(save.Shift())));
                sg.ultimo_dificultad = int.Parse(((string)(save.Shift())));
                sg.ultimo_energia = float.Parse(((string)(save.Shift())));
                // Each table is parsed into auxArray and converted before the next Shift; the 12x3
                // shape must match what Store wrote.
                this.StringToArray(((string)(save.Shift())), 12, 3);
                sg.minigame_energia = this.ArrayCastFloat(12, 3);
                this.StringToArray(((string)(save.Shift())), 12, 3);
                sg.minigame_aciertos = this.ArrayCastInt(12, 3);
                this.StringToArray(((string)(save.Shift())), 12, 3);
                sg.minigame_fallos = this.ArrayCastInt(12, 3);
                this.StringToArray(((string)(save.Shift())), 12, 3);
                sg.minigame_max_combo = this.ArrayCastInt(12, 3);
                this.StringToArray(((string)(save.Shift())), 12, 3);
                sg.minigame_infinite_record = this.ArrayCastInt(12, 3);
                this.StringToArray(((string)(save.Shift())), 12, 3);
                sg.minigame_played_times = this.ArrayCastInt(12, 3);
                this.StringToArray(((string)(save.Shift())), 12, 3);
                sg.minigame_ayudas = this.ArrayCastInt(12, 3);
                // Stats are 5 rows by 2 columns, read back as floats.
                this.StringToArray(((string)(save.Shift())), 5, 2);
                sg.stats = this.ArrayCastFloat(5, 2);
            }
            else {
                print("SAVE MAL");
                // After a failed check the defaults are stored and then read back, so sg ends up
                // holding the parsed default record.
                this.ResetSaveGame();
                this.Retrieve();
            }
        }
    }
    
    /// <summary>
    /// Parses a record passed in as a string into sg_aux rather than sg, for MixSavegames. Unlike
    /// ResetSaveGame, every energy cell except [0,0] defaults to -1, so a cell missing from the
    /// other record never wins the merge's larger-value test. No version check is made, and only
    /// the Adult profile parses; for Kid, or on a failed hash, sg_aux keeps these defaults.
    /// </summary>
    public virtual void Retrieve_Aux(string savegame) {
        this.sg_aux = new SaveGame();
        for (int game = 0; (game < this.numGames); game++) {
            for (int difficulty = 0; (difficulty < 3); difficulty++) {
                this.sg_aux.minigame_energia[game, difficulty] = -1;
                this.sg_aux.minigame_aciertos[game, difficulty] = 0;
                this.sg_aux.minigame_fallos[game, difficulty] = 0;
                this.sg_aux.minigame_max_combo[game, difficulty] = 0;
                this.sg_aux.minigame_infinite_record[game, difficulty] = 0;
                this.sg_aux.minigame_played_times[game, difficulty] = 0;
                this.sg_aux.minigame_ayudas[game, difficulty] = 0;
            }
        }
        for (int stat = 0; (stat < 5); stat++) {
            for (int column = 0; (column < 2); column++) {
                this.sg_aux.stats[stat, column] = 0;
            }
        }
        this.sg_aux.minigame_energia[0, 0] = 0;
        if ((GameManager.game_profile == "Adult")) {
            string savegame_temp = savegame;
            UnityScript.Lang.Array save = ((UnityScript.Lang.Array)(savegame_temp.Split(new char[] {
                            '$'})));
            // Same hash strip as in Retrieve, done on a local copy so the parameter is left as
            // passed.
            savegame_temp = savegame_temp.Replace((save[0] + "$"), string.Empty);
            if ((Md5.Md5Sum((savegame_temp + "SAVEGAME_SALT_PLACEHOLDER")) == ((string)(save.Shift())))) {
                this.sg_aux.version = int.Parse(((string)(save.Shift())));
                this.sg_aux.user_id = int.Parse(((string)(save.Shift())));
                this.sg_aux.payed_version = int.Parse(((string)(save.Shift())));
                this.sg_aux.extra_time = float.Parse(((string)(save.Shift())));
                this.sg_aux.num_logins = int.Parse(((string)(save.Shift())));
                this.sg_aux.game_profile = int.Parse(((string)(save.Shift())));
                this.sg_aux.ultimo_minijuego = int.Parse(((string)(save.Shift())));
                this.sg_aux.ultimo_dificultad = int.Parse(((string)(save.Shift())));
                this.sg_aux.ultimo_energia = float.Parse(((string)(save.Shift())));
                this.StringToArray(((string)(save.Shift())), 12, 3);
                this.sg_aux.minigame_energia = this.ArrayCastFloat(12, 3);
                this.StringToArray(((string)(save.Shift())), 12, 3);
                this.sg_aux.minigame_aciertos = this.ArrayCastInt(12, 3);
                this.StringToArray(((string)(save.Shift())), 12, 3);
                this.sg_aux.minigame_fallos = this.ArrayCastInt(12, 3);
                this.StringToArray(((string)(save.Shift())), 12, 3);
                this.sg_aux.minigame_max_combo = this.ArrayCastInt(12, 3);
                this.StringToArray(((string)(save.Shift())), 12, 3);
                this.sg_aux.minigame_infinite_record = this.ArrayCastInt(12, 3);
                this.StringToArray(((string)(save.Shift())), 12, 3);
                this.sg_aux.minigame_played_times = this.ArrayCastInt(12, 3);
                this.StringToArray(((string)(save.Shift())), 12, 3);
                this.sg_aux.minigame_ayudas = this.ArrayCastInt(12, 3);
                this.StringToArray(((string)(save.Shift())), 5, 2);
                this.sg_aux.stats = this.ArrayCastFloat(5, 2);
            }
            else {
                print("SAVE AUX MAL");
            }
        }
    }
    
    /// <summary>
    /// Writes sg only for the Adult and Kid profiles. Every field and table is followed by '$', so
    /// splitting the record leaves an empty last element. The MD5 of the payload plus the fixed
    /// suffix is then prepended with its own '$'.
    /// </summary>
    public virtual void Store() {
        if (((GameManager.game_profile == "Adult") 
                    || (GameManager.game_profile == "Kid"))) {
            string savegame = string.Empty;
            savegame = (savegame + (sg.version + "$"));
            savegame = (savegame + (sg.user_id + "$"));
            savegame = (savegame + (sg.payed_version + "$"));
            savegame = (savegame + (sg.extra_time + "$"));
            savegame = (savegame + (sg.num_logins + "$"));
            savegame = (savegame + (sg.game_profile + "$"));
            savegame = (savegame + (sg.ultimo_minijuego + "$"));
            savegame = (savegame + (sg.ultimo_dificultad + "$"));
            savegame = (savegame + (sg.ultimo_energia + "$"));
            savegame = (savegame + (this.FloatArrayToString(sg.minigame_energia) + "$"));
            savegame = (savegame + (this.IntArrayToString(sg.minigame_aciertos) + "$"));
            savegame = (savegame + (this.IntArrayToString(sg.minigame_fallos) + "$"));
            savegame = (savegame + (this.IntArrayToString(sg.minigame_max_combo) + "$"));
            savegame = (savegame + (this.IntArrayToString(sg.minigame_infinite_record) + "$"));
            savegame = (savegame + (this.IntArrayToString(sg.minigame_played_times) + "$"));
            savegame = (savegame + (this.IntArrayToString(sg.minigame_ayudas) + "$"));
            savegame = (savegame + (this.FloatArrayToString(sg.stats) + "$"));
            savegame = ((Md5.Md5Sum((savegame + "SAVEGAME_SALT_PLACEHOLDER")) + "$") + savegame);
            UnityEngine.PlayerPrefs.SetString(("GameState" + GameManager.game_profile), savegame);
        }
    }
    
    /// <summary>
    /// Merges sg_aux into sg cell by cell and then persists through GameManager.sgm.Store();
    /// Retrieve_Aux must have filled sg_aux first. savegameUpdated becomes true when some local
    /// value is not replaced by the other record.
    /// </summary>
    public virtual void MixSavegames() {
        bool save_savegame = true;
        bool save_stats = false;
        bool save_puntos = false;
        bool savegameUpdated = false;
        for (int game = 0; (game < this.numGames); game++) {
            for (int difficulty = 0; (difficulty < 3); difficulty++) {
                // Energy is adopted when the other value is higher and not -1, or when it is -10
                // and the local cell is still -1. For example, local 0.5 and other 0.8 copies 0.8,
                // while local 0.8 and other 0.8 falls to the else branch and marks the local save
                // as updated.
                if ((((sg_aux.minigame_energia[game, difficulty] > sg.minigame_energia[game, difficulty]) 
                                && (sg_aux.minigame_energia[game, difficulty] != -1)) 
                            || ((sg_aux.minigame_energia[game, difficulty] == -10) 
                                && (sg.minigame_energia[game, difficulty] == -1)))) {
                    sg.minigame_energia[game, difficulty] = sg_aux.minigame_energia[game, difficulty];
                    // Before the last-played fields are taken from the other record, adopting a
                    // -10 writes the local last-played energy into its own cell if it beats that
                    // cell's value.
                    if ((sg_aux.minigame_energia[game, difficulty] == -10)) {
                        if ((sg.minigame_energia[sg.ultimo_minijuego, sg.ultimo_dificultad] < sg.ultimo_energia)) {
                            sg.minigame_energia[sg.ultimo_minijuego, sg.ultimo_dificultad] = sg.ultimo_energia;
                        }
                        sg.ultimo_minijuego = sg_aux.ultimo_minijuego;
                        sg.ultimo_dificultad = sg_aux.ultimo_dificultad;
                        sg.ultimo_energia = sg_aux.ultimo_energia;
                    }
                }
                else {
                    savegameUpdated = true;
                }
                // Counters use >=, so equal values are copied without marking; only a strictly
                // larger local value sets savegameUpdated.
                if ((sg_aux.minigame_aciertos[game, difficulty] >= sg.minigame_aciertos[game, difficulty])) {
                    sg.minigame_aciertos[game, difficulty] = sg_aux.minigame_aciertos[game, difficulty];
                }
                else {
                    savegameUpdated = true;
                }
                if ((sg_aux.minigame_fallos[game, difficulty] >= sg.minigame_fallos[game, difficulty])) {
                    sg.minigame_fallos[game, difficulty] = sg_aux.minigame_fallos[game, difficulty];
                }
                else {
                    savegameUpdated = true;
                }
                if ((sg_aux.minigame_max_combo[game, difficulty] >= sg.minigame_max_combo[game, difficulty])) {
                    sg.minigame_max_combo[game, difficulty] = sg_aux.minigame_max_combo[game, difficulty];
                }
                else {
                    savegameUpdated = true;
                }
                if ((sg_aux.minigame_infinite_record[game, difficulty] >= sg.minigame_infinite_record[game, difficulty])) {
                    sg.minigame_infinite_record[game, difficulty] = sg_aux.minigame_infinite_record[game, difficulty];
                }
                else {
                    savegameUpdated = true;
                }
                if ((sg_aux.minigame_played_times[game, difficulty] >= sg.minigame_played_times[game, difficulty])) {
                    sg.minigame_played_times[game, difficulty] = sg_aux.minigame_played_times[game, difficulty];
                }
                else {
                    savegameUpdated = true;
                }
                if ((sg_aux.minigame_ayudas[game, difficulty] >= sg.minigame_ayudas[game, difficulty])) {
                    sg.minigame_ayudas[game, difficulty] = sg_aux.minigame_ayudas[game, difficulty];
                }
                else {
                    savegameUpdated = true;
                }
            }
        }
        // A local last-played energy above 0, when the other record has 0, also counts as local
        // progress.
        if (((sg_aux.ultimo_energia == 0) 
                    && (sg.ultimo_energia > 0))) {
            savegameUpdated = true;
        }
        // With save_savegame true, this sets Send_Savegame to 1 only when savegameUpdated is true.
        if ((savegameUpdated == save_savegame)) {
            UnityEngine.PlayerPrefs.SetInt("Send_Savegame", 1);
        }
        if ((save_stats == save_savegame)) {
            UnityEngine.PlayerPrefs.SetInt("Send_Stats", 1);
        }
        if ((save_puntos == save_savegame)) {
            UnityEngine.PlayerPrefs.SetInt("Send_Puntos", 1);
        }
        GameManager.sgm.Store();
    }
    
    /// <summary>
    /// Refreshes sg from PlayerPrefs, then builds a 12x4 table: columns 0-2 hold minigame_aciertos
    /// per difficulty, and column 3 holds minigame_infinite_record of difficulty 2. The result uses
    /// the IntArrayToString format, e.g. a row '7,4,0,120,|', which is the same 12x4 shape
    /// GetFriendInfo parses.
    /// </summary>
    public virtual string GetScoresString() {
        this.Retrieve();
        int[,] scores = new int[12, 4];
        for (int game = 0; (game < this.numGames); game++) {
            for (int difficulty = 0; (difficulty < 3); difficulty++) {
                scores[game, difficulty] = sg.minigame_aciertos[game, difficulty];
            }
            scores[game, 3] = sg.minigame_infinite_record[game, 2];
        }
        return this.IntArrayToString(scores);
    }
    
    /// <summary>
    /// Parses 'hash$id_friend$points$' as written by SerializeFriendInfo. It returns null when the
    /// hash does not match, so callers must check for null.
    /// </summary>
    public virtual FriendInfo GetFriendInfo(string info_str) {
        FriendInfo friend_info = new FriendInfo();
        UnityScript.Lang.Array temp_info = ((UnityScript.Lang.Array)(info_str.Split(new char[] {
                        '$'})));
        info_str = info_str.Replace((temp_info[0] + "$"), string.Empty);
        if (((temp_info.Count > 0) 
                    && (Md5.Md5Sum((info_str + "SAVEGAME_SALT_PLACEHOLDER")) == ((string)(temp_info.Shift()))))) {
            friend_info.id_friend = ((string)(temp_info.Shift()));
            // Friend points are 12x4, which uses the full size of auxArray.
            this.StringToArray(((string)(temp_info.Shift())), 12, 4);
            friend_info.minigame_puntos = this.ArrayCastInt(12, 4);
            return friend_info;
        }
        else {
            print("FRIEND MAL");
            return null;
        }
    }
    
    /// <summary>
    /// Produces the record GetFriendInfo reads: the hash and '$', then the id and the points table,
    /// each followed by '$'.
    /// </summary>
    public virtual string SerializeFriendInfo(FriendInfo friend_info) {
        string serialized = string.Empty;
        serialized = (serialized + (friend_info.id_friend + "$"));
        serialized = (serialized + (this.IntArrayToString(friend_info.minigame_puntos) + "$"));
        serialized = ((Md5.Md5Sum((serialized + "SAVEGAME_SALT_PLACEHOLDER")) + "$") + serialized);
        return serialized;
    }
    
    /// <summary>
    /// Each friend record is followed by '%', so the stored string ends with an empty piece after
    /// the last separator; an empty list stores an empty string.
    /// </summary>
    public virtual void SerializeFriendsList() {
        string temp = string.Empty;
        foreach (FriendInfo friend in friends_info_list) {
            temp = (temp + (this.SerializeFriendInfo(friend) + '%'));
        }
        UnityEngine.PlayerPrefs.SetString("FriendsInfo", temp);
    }
    
    /// <summary>
    /// Rebuilds friends_info_list from the FriendsInfo key, keeping stored order. Pieces for which
    /// GetFriendInfo returns null are skipped.
    /// </summary>
    public virtual void RetrieveFriendsList() {
        FriendInfo temp_friend = new FriendInfo();
        string serializedFriends = UnityEngine.PlayerPrefs.GetString("FriendsInfo", string.Empty);
        friends_info_list.Clear();
        UnityScript.Lang.Array serializedFriends_array = ((UnityScript.Lang.Array)(serializedFriends.Split(new char[] {
                        '%'})));
        foreach (string serializedFriend in serializedFriends_array) {
            temp_friend = this.GetFriendInfo(serializedFriend);
            if ((temp_friend != null)) {
                friends_info_list.Add(temp_friend);
                temp_friend = null;
            }
        }
    }
    
    /// <summary>
    /// Builds a friend whose id is the number as text and whose cells all equal points. It writes
    /// columns 0-3 for each of numGames rows, so minigame_puntos must be at least that size.
    /// </summary>
    public virtual FriendInfo CreateTestFriend(int points) {
        FriendInfo friend = new FriendInfo();
        friend.id_friend = points.ToString();
        for (int game = 0; (game < this.numGames); game++) {
            for (int column = 0; (column < 4); column++) {
                friend.minigame_puntos[game, column] = points;
            }
        }
        return friend;
    }
    
    /// <summary>
    /// Round-trips three test friends through PlayerPrefs, overwriting the stored FriendsInfo, and
    /// prints cell [11,3] of each; with order kept, the expected output is 10, 2 and 5.
    /// </summary>
    public virtual void TestFriends() {
        friends_info_list.Clear();
        friends_info_list.Add(this.CreateTestFriend(10));
        friends_info_list.Add(this.CreateTestFriend(2));
        friends_info_list.Add(this.CreateTestFriend(5));
        this.SerializeFriendsList();
        friends_info_list.Clear();
        this.RetrieveFriendsList();
        print(("FRIEND " + friends_info_list[0].minigame_puntos[11, 3]));
        print(("FRIEND " + friends_info_list[1].minigame_puntos[11, 3]));
        print(("FRIEND " + friends_info_list[2].minigame_puntos[11, 3]));
    }
    
    /// <summary>
    /// Rows are separated by '|', and every cell, including the last in a row, ends in ','; e.g.
    /// {{1,2},{3,4}} gives '1,2,|3,4,|'.
    /// </summary>
    public virtual string IntArrayToString(int[,] inArray) {
        string str = string.Empty;
        for (int row = 0; (row < inArray.GetLength(0)); row++) {
            for (int col = 0; (col < inArray.GetLength(1)); col++) {
                str = (str + (inArray[row, col] + ","));
            }
            str = (str + "|");
        }
        return str;
    }
    
    /// <summary>
    /// Rounds to three decimals before formatting with the invariant culture, matching the parse in
    /// ArrayCastFloat; e.g. 0.12345 becomes Round(123.45)=123, then 0.123.
    /// </summary>
    public virtual string FloatArrayToString(float[,] inArray) {
        string str = string.Empty;
        for (int row = 0; (row < inArray.GetLength(0)); row++) {
            for (int col = 0; (col < inArray.GetLength(1)); col++) {
                str = (str + ((UnityEngine.Mathf.Round((inArray[row, col] * 1000)) / 1000).ToString(System.Globalization.CultureInfo.InvariantCulture) + ","));
            }
            str = (str + "|");
        }
        return str;
    }
    
    /// <summary>
    /// Fills the top-left size0 x size1 block of auxArray; the empty pieces left by the final
    /// separators are never read, and cells outside the block keep their old text. Input with fewer
    /// rows or cells than requested throws IndexOutOfRangeException.
    /// </summary>
    public virtual void StringToArray(string strArray, int size0, int size1) {
        string[] temp_array0 = strArray.Split(new char[] {
                        '|'});
        string[] temp_array1 = null;
        for (int row = 0; (row < size0); row++) {
            temp_array1 = temp_array0[row].Split(new char[] {
                            ','});
            for (int col = 0; (col < size1); col++) {
                this.auxArray[row, col] = temp_array1[col];
            }
        }
    }
    
    /// <summary>
    /// Reads only auxArray, so it must follow the StringToArray call for the same table; int.Parse
    /// throws FormatException on non-numeric text.
    /// </summary>
    public virtual int[,] ArrayCastInt(int size0, int size1) {
        int[,] array = new int[size0, size1];
        for (int row = 0; (row < size0); row++) {
            for (int col = 0; (col < size1); col++) {
                array[row, col] = int.Parse(this.auxArray[row, col]);
            }
        }
        return array;
    }
    
    /// <summary>
    /// Sizes arrive as floats and are truncated to int; parsing uses the invariant culture to match
    /// FloatArrayToString.
    /// </summary>
    public virtual float[,] ArrayCastFloat(float size0, float size1) {
        float[,] array = new float[((int)(size0)), ((int)(size1))];
        for (int row = 0; (row < ((int)(size0))); row++) {
            for (int col = 0; (col < ((int)(size1))); col++) {
                array[row, col] = float.Parse(this.auxArray[row, col], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        return array;
    }
    
    /// <summary>
    /// Logs the table with ' | ' between cells, one row per line.
    /// </summary>
    public virtual void PrintMatrixInt(int[,] inArray) {
        string str = string.Empty;
        for (int row = 0; (row < inArray.GetLength(0)); row++) {
            for (int col = 0; (col < inArray.GetLength(1)); col++) {
                str = (str + (inArray[row, col] + " | "));
            }
            str = (str + "\n\r");
        }
        print(str);
    }
    
    public virtual void PrintMatrixFloat(float[,] inArray) {
        string str = string.Empty;
        for (int row = 0; (row < inArray.GetLength(0)); row++) {
            for (int col = 0; (col < inArray.GetLength(1)); col++) {
                str = (str + (inArray[row, col] + " | "));
            }
            str = (str + "\n\r");
        }
        print(str);
    }
    
    /// <summary>
    /// Logs each '$' piece of the stored record on its own line, the first being the hash, without
    /// verifying it.
    /// </summary>
    public virtual void PrintSaveState() {
        string str = "SAVE STATE\n\r";
        string savegame = UnityEngine.PlayerPrefs.GetString(("GameState" + GameManager.game_profile));
        UnityScript.Lang.Array save = ((UnityScript.Lang.Array)(savegame.Split(new char[] {
                        '$'})));
        {
            int i = 0;
            for (; (i < save.length); i++) {
                str = (str + (save[i] + "\n\r"));
            }
        }
        print(str);
    }
}
