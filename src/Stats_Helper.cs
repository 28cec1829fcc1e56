using System;
using UnityEngine;

[Serializable]
public class Stats_Helper : ScriptableObject
{
	// Minigame ids (SaveGame_Manager.sg rows) that feed each stat:
	// memory: 1 Memoriza, 8 Simon
	// agility: 0 Wanted, 3 Connect, 5 Ordena
	// perception: 2 Dictado, 4 Siluetas, 7 Fotografia
	// logic: 6 Agrupa, 9 Logica, 10 Suma
	// 11 Boss mixes all kinds and feeds none.
	private static int[][] minijuegosStat = new int[][] {
		new int[] {1, 8},
		new int[] {0, 3, 5},
		new int[] {2, 4, 7},
		new int[] {6, 9, 10}
	};

	// Returns memory, agility, perception, logic and mean, each from 0 to 1: a stat is the
	// average energy of its minigames over their unlocked difficulties (locked entries, -1 and
	// -10, are left out; none unlocked gives 0). The mean is the average of the four.
	public virtual float[] GetStats()
	{
		float[] stats = new float[5];
		float suma = 0;
		for (int stat = 0; stat < 4; stat++)
		{
			float total = 0;
			int cuenta = 0;
			foreach (int minijuego in minijuegosStat[stat])
			{
				for (int dificultad = 0; dificultad < 3; dificultad++)
				{
					float energia = SaveGame_Manager.sg.minigame_energia[minijuego, dificultad];
					if (energia >= 0)
					{
						total += energia;
						cuenta++;
					}
				}
			}
			stats[stat] = (cuenta > 0) ? total / cuenta : 0;
			suma += stats[stat];
		}
		stats[4] = suma / 4;
		return stats;
	}
}
