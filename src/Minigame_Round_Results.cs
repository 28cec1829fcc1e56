/*
 * Holds the combo, combo value and time bonus texts shown between rounds. They are cleared on
 * Start and shown or hidden together.
 */
using UnityEngine;

[System.Serializable]
public class Minigame_Round_Results : MonoBehaviour 
{

		public Simple_Fadeable_Text combo;
		public Simple_Fadeable_Text combo_value;

		public Simple_Fadeable_Text time_bonus;

		public virtual void Start () 
		{
			combo.Start ();
			combo_value.Start ();

			time_bonus.Start ();

			// Texts start empty until a round fills them.
			combo.SetText(string.Empty);
			combo_value.SetText(string.Empty);
			time_bonus.SetText(string.Empty);
		}

		public virtual void Update ()
		{
			
		}

		public void Show (bool show)
		{
			combo.Show (show);
			combo_value.Show (show);
			time_bonus.Show (show);

		}
}
