/*
 * Drives an end-of-minigame results panel. Labels fade in, the correct-answer and combo counters
 * count up from zero, and a battery gauge fills from its starting charge to a target, all animated
 * frame by frame in Update. ChargeAnswers and ChargeBattery schedule these animations through
 * Invoke after a delay. The Start* methods they invoke set flags and a start time that Update
 * reads. A result icon and rating text are picked from the energy level or a new-record flag, and
 * a separate set of labels serves infinite mode.
 */
using UnityEngine;

[System.Serializable]
public class Minigame_Resultados : MonoBehaviour {

		public Simple_Fadeable_Text correct_answers;
		public Simple_Fadeable_Text correct_answers_value;

		public Simple_Fadeable_Text max_combo;
		public Simple_Fadeable_Text max_combo_value;

		public Simple_Fadeable_Text brain_energy;
		public PilaLevelSelector batery;
		
		/// <summary>
		/// While true, Update keeps the battery's alpha matched to the correct-answers label so
		/// both fade in together.
		/// </summary>
		public bool mostrando_pila;
		
		public Simple_Fadeable_Text porcentaje;

		public bool charging_battery;

		/// <summary>
		/// Starting charge shown before the fill animation, and the value the animated curve must
		/// pass before the gauge moves.
		/// </summary>
		public float charge_init;
		public float charge_limit;

		public bool counting_answers;
		public int answer_limit;
		public int max_combo_limit;

		/// <summary>
		/// Start time shared by both count-up animations, so starting either one restarts the
		/// other's progress.
		/// </summary>
		public float time_init_leping;
		/// <summary>
		/// Animation progress per second: at 1.2 each count-up finishes after about 0.83 s.
		/// </summary>
		public float lerping_speed = 1.2f;
		public int auxLerp = 0;
		public float auxLerp2 = 0;

		public int frame_skip = 0;

		public Simple_Fadeable_Text inf_correct_answers;
		public Simple_Fadeable_Text inf_score;
		public Simple_Fadeable_Text inf_new_record;
		public Simple_Fadeable_Text inf_last_record;
		public Simple_Fadeable_Text inf_last_record_score;
		
		public Simple_Fadeable_Icon result_cerevelo;
		public Simple_Fadeable_Icon result_nave;
		public Simple_Fadeable_Icon result_electro;
		
		public Simple_Fadeable_Text nivel_ejecucion;


		public FbBar fb_bar;

		

		public virtual void Start () 
		{
			correct_answers.Start ();
			correct_answers_value.Start ();

			max_combo.Start ();
			max_combo_value.Start ();

			brain_energy.Start ();
			batery.Start ();
			// The battery begins hidden and unlocked, with transparent text.
			batery.SetGlow(false);
			batery.SetAlpha(0);
			mostrando_pila=false;
			batery.Bloquear(false);
			batery.texto.color = new Color(batery.texto.color.r,
			                               batery.texto.color.g,
			                               batery.texto.color.b,
			                               0);
			porcentaje.Start ();
			 
			result_cerevelo.Start();
			result_nave.Start();
			result_electro.Start();
			nivel_ejecucion.Start();

			
			// Overrides the zero alpha set above so the battery matches the label's current fade
			// state.
			batery.SetAlpha(correct_answers.text.color.a);

		}

		public virtual void Update ()
		{
		if (counting_answers == true) {
			
			// Lerp clamps its factor to 0..1 and the cast truncates. With answer_limit 20 and
			// speed 1.2, 0.5 s in gives factor 0.6 and shows 12, while the combo shows the smaller
			// of that count and max_combo_limit.
			auxLerp = (int)Mathf.Lerp(0,answer_limit,lerping_speed*(Time.time-time_init_leping));
			SetCorrectAnswers (auxLerp);
			SetMaxCombo (auxLerp >= max_combo_limit ? max_combo_limit : auxLerp);
			// On the frame the factor passes 1, the clamped Lerp has already displayed the exact
			// final values before the flag clears.
			if(lerping_speed*(Time.time-time_init_leping) > 1){
				counting_answers=false;
			}
			
		}

		if (mostrando_pila == true) {

			batery.SetAlpha(correct_answers.text.color.a);

			// Syncing stops once the label is fully opaque.
			if(correct_answers.text.color.a>=1)
			{
				mostrando_pila=false;
			}
		}
		
		if (charging_battery == true) {
			
			// The curve rises from 0, not from charge_init, so the gauge holds still until the
			// curve passes the starting charge. With init 0.4 and limit 0.8, factor 0.6 gives
			// 0.48, shown as 48%.
			auxLerp2 = (Mathf.Lerp (0.0f, charge_limit, lerping_speed * (Time.time - time_init_leping)));

			if(auxLerp2 > charge_init)
			{
				SetEnergy (auxLerp2);
			}

			if(lerping_speed*(Time.time-time_init_leping) > 1){
				
				// When the target does not exceed the start, the gauge never moved and the
				// percentage keeps its initial text.
				if(charge_limit > charge_init)
				{
					porcentaje.text.text = (Mathf.FloorToInt(charge_limit*100)) + "%";
				}

				charging_battery=false;

				// The feedback bar appears only once the battery animation has finished.
				fb_bar.Show(true);
				
				
			}

		}
			
		}
		
		/// <summary>
		/// Resets both counters to zero and snaps the gauge to the starting charge without
		/// animation.
		/// </summary>
		public virtual void InitValues ()
		{
			correct_answers_value.text.text = "0";
			max_combo_value.text.text = "0";
			SetInitialEnergy (charge_init);
		}

		public virtual void SetText (string correct_answers_text, string max_combo_text, string brain_energy_text)
		{
			// Fills the three labels from TextManager keys, then starts the battery alpha sync.
			correct_answers.text.text = TextManager.GetText("Correct_answers");
			max_combo.text.text = TextManager.GetText("Bonus_combos");
			brain_energy.text.text = TextManager.GetText("Brain_energy");
			batery.SetAlpha(correct_answers.text.color.a);
			mostrando_pila=true;
		}

		public virtual void SetCorrectAnswers (int val)
		{
			correct_answers_value.text.text = val.ToString();
		}

		public virtual void SetMaxCombo (int val)
		{
			max_combo_value.text.text = val.ToString();
		}

		public virtual void SetEnergy (float val)
		{
			batery.SetCargaAnimada (val);
				// The percentage is floored, so 0.479 shows 47%.
				porcentaje.text.text = Mathf.FloorToInt(val * 100)+"%";
		}

		public virtual void SetInitialEnergy (float val)
		{
			batery.SetCarga (val);
			porcentaje.text.text = Mathf.FloorToInt(val * 100)+"%";
		}

		/// <summary>
		/// Stores the target now and snaps the gauge to charge_init. The fill itself starts after
		/// delay seconds, because Invoke looks up StartBatteryLerping by name.
		/// </summary>
		public virtual void ChargeBattery (float limit, float delay)
		{
			charge_limit = limit;
			Invoke("StartBatteryLerping", delay);
			batery.PilaAnimadaStart ();
			SetInitialEnergy (charge_init);
		}

		public virtual void StartBatteryLerping ()
		{
			charging_battery = true;
			// The charge sound plays only for a positive target.
			if(charge_limit>0)
			MasterAudio.PlaySound("SFX_BATTERY_CHARGE");
	
	
			time_init_leping = Time.time;
			
		}

		public virtual void ChargeAnswers (int answers, int combo, float delay)
		{
			answer_limit = answers;
			max_combo_limit = combo;
			// Counting starts after delay seconds through StartChargingAnswers, which Invoke finds
			// by its name.
			Invoke("StartChargingAnswers", delay);
		}

		public virtual void StartChargingAnswers ()
		{
			counting_answers = true;
			
			if(answer_limit>0)
			MasterAudio.PlaySound("SFX_CORRECTANSWERS");
			
			time_init_leping = Time.time;
		}

		public virtual void Mostrar_Result_Image (bool show, int mgId, float energy)
		{
			string str = null;
			// Energy falls into five bands: below 0.5 keep practicing, 0.5 to 0.6 fair, 0.6 to
			// 0.75 good, 0.75 to 0.9 very good, 0.9 and above excellent. For example, 0.8 is very
			// good. The lowest band sets the ship and electro icons, the others the cerebelo icon.
			if (energy < 0.50f) {
				if (show)
					MasterAudio.PlaySound ("SFX_KEEP_PRACTICING");

				result_nave.SetIcon ((Sprite)Resources.Load ("Naves/ufo" + mgId + str, typeof(Sprite)));
				result_electro.SetIcon ((Sprite)Resources.Load ("Cerebelo_Results/result_keep_practicing", typeof(Sprite)));
				nivel_ejecucion.SetText(TextManager.GetText("Keep_practicing"));
			}

			if (energy < 0.60f && energy >= 0.50f) {
				if (show)
					MasterAudio.PlaySound ("SFX_FAIR");

				result_cerevelo.SetIcon ((Sprite)Resources.Load ("Cerebelo_Results/result_fair", typeof(Sprite)));
				nivel_ejecucion.SetText(TextManager.GetText("Fair"));
			}

			if (energy < 0.75f && energy >= 0.60f) {
				if (show)
					MasterAudio.PlaySound ("SFX_GOOD");

				result_cerevelo.SetIcon ((Sprite)Resources.Load ("Cerebelo_Results/result_good", typeof(Sprite)));
				nivel_ejecucion.SetText(TextManager.GetText("Good"));
			}
			if (energy < 0.90f && energy >= 0.75f) {
				if (show)
					MasterAudio.PlaySound ("SFX_VERY_GOOD");

				result_cerevelo.SetIcon ((Sprite)Resources.Load ("Cerebelo_Results/result_very_good", typeof(Sprite)));
				nivel_ejecucion.SetText(TextManager.GetText("Very_good"));
			}
			if (energy >= 0.90f) {
				if (show)
					MasterAudio.PlaySound ("SFX_EXCELLENT");

				result_cerevelo.SetIcon ((Sprite)Resources.Load ("Cerebelo_Results/result_excellent", typeof(Sprite)));
				nivel_ejecucion.SetText(TextManager.GetText("Excellent"));
			}


			// Only hiding is done here; with show true the icons and text are updated but their
			// visibility is left as it was.
			if (!show) {			
				result_nave.Show(show);
				result_electro.Show(show);
				result_cerevelo.Show(show);
				nivel_ejecucion.Show(show);
			}
		}


		public virtual void Mostrar_Result_Image (bool show, int mgId, bool new_record)
		{
			string str = null;

			// Without a new record this behaves like the lowest energy band, with one like the
			// excellent band.
			if (!new_record) {

				if (show)
					MasterAudio.PlaySound ("SFX_KEEP_PRACTICING");

				result_nave.SetIcon ((Sprite)Resources.Load ("Naves/ufo" + mgId + str, typeof(Sprite)));
				result_electro.SetIcon ((Sprite)Resources.Load ("Cerebelo_Results/result_keep_practicing", typeof(Sprite)));
				nivel_ejecucion.SetText(TextManager.GetText("Keep_practicing"));
			}else
			{
				if (show)
					MasterAudio.PlaySound ("SFX_EXCELLENT");
				
				result_cerevelo.SetIcon ((Sprite)Resources.Load ("Cerebelo_Results/result_excellent", typeof(Sprite)));
				nivel_ejecucion.SetText(TextManager.GetText("Excellent"));
			}
			

			if (!show) {
				result_nave.Show(show);
				result_electro.Show(show);
				result_cerevelo.Show(show);
				nivel_ejecucion.Show(show);
			}
		}

		public virtual void SetTextInfiniteMode (int score, int last_record, bool new_record)
		{
			inf_correct_answers.SetText (TextManager.GetText ("Correct_answers"));
			inf_score.SetText (score.ToString ());
			inf_new_record.SetText (new_record ? TextManager.GetText ("New_record") : TextManager.GetText ("Keep_practicing"));
			// With a new record the previous best is labeled as the last record, otherwise the
			// standing best is labeled as the current record.
			inf_last_record.SetText (new_record ? TextManager.GetText ("Last_record") : TextManager.GetText ("Current_record"));
			inf_last_record_score.SetText (last_record.ToString ());

			fb_bar.Show(true);
		}

		public virtual void ShowOptionsMenu ()
		{
		}

		/// <summary>
		/// Toggles every label of both the normal and infinite layouts. The feedback bar is only
		/// hidden here; it is shown when the battery animation or the infinite-mode text completes.
		/// </summary>
		public virtual void ShowResults (bool show)
		{
			correct_answers.Show (show);
			correct_answers_value.Show (show);

			max_combo.Show (show);
			max_combo_value.Show (show);

			brain_energy.Show (show);
			batery.Show (show);
			porcentaje.Show (show);

			result_nave.Start ();
			result_electro.Start ();
			result_cerevelo.Start ();
			nivel_ejecucion.Start ();

			inf_correct_answers.Show (show);
			inf_score.Show (show);
			inf_new_record.Show (show);
			inf_last_record.Show (show);
			inf_last_record_score.Show (show);

			if (!show)
				fb_bar.Show (false);


		}
}
