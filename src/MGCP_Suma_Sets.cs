using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MGCP_Suma
{
    /// <summary>
    /// Fills the first numButtons slots of numbers for one round: first rule distinct values that
    /// add up to target, then distinct extra values. An extra value is kept only while the fewest
    /// numbers reaching the target are still rule, so no shortcut appears; createNewQuestion
    /// shuffles the slots afterwards. Example: rule 2 and target 9 may give 4, 5, 2, 8.
    /// </summary>
    public virtual void GenerateNewSet(int rule, int target)
    {
        List<int> set = new List<int>();

        // Cutting 1..target at rule - 1 distinct points gives rule positive parts that add up to
        // target. The cuts are drawn again while a part repeats, because EsPosible drops a value
        // that appears twice once one of them is tapped. Every row of reglas leaves room for
        // distinct parts (target >= 1 + 2 + ... + rule).
        while (set.Count < rule)
        {
            set.Clear();
            int[] cortes = RandArray(1, target, rule - 1);
            Array.Sort(cortes);
            int anterior = 0;
            for (int i = 0; i < rule; i++)
            {
                int corte = (i < rule - 1) ? cortes[i] : target;
                if (set.Contains(corte - anterior))
                {
                    break;
                }
                set.Add(corte - anterior);
                anterior = corte;
            }
        }

        // Values above the target never count towards it, and there are more of them in the range
        // than extra slots, so this loop always ends.
        while (set.Count < numButtons)
        {
            int extra = UnityEngine.Random.Range(1, target + numButtons);
            if (!set.Contains(extra))
            {
                set.Add(extra);
                if (GetMinSumSet(set.ToArray(), target).Count < rule)
                {
                    set.RemoveAt(set.Count - 1);
                }
            }
        }

        for (int i = 0; i < numButtons; i++)
        {
            numbers[i] = set[i];
        }
    }

    /// <summary>
    /// The fewest values of numbers that add up to target, each position used at most once, in the
    /// order they come in numbers. These are values, not indices: EncenderCorrectos makes the
    /// buttons showing them blink. Empty when target is 0 or less or cannot be reached, e.g.
    /// {4, 5, 2, 8} with target 7 gives {5, 2} and with target 3 gives an empty list.
    /// </summary>
    public virtual List<int> GetMinSumSet(int[] numbers, int target)
    {
        List<int> minSet = new List<int>();
        if (target <= 0)
        {
            return minSet;
        }

        // Every subset is tried as a bit mask; the board holds at most eight numbers, so 255
        // subsets. The first smallest one found is kept.
        for (int mask = 1; mask < (1 << numbers.Length); mask++)
        {
            List<int> set = new List<int>();
            int suma = 0;
            for (int i = 0; i < numbers.Length; i++)
            {
                if ((mask & (1 << i)) != 0)
                {
                    set.Add(numbers[i]);
                    suma += numbers[i];
                }
            }

            if (suma == target && (minSet.Count == 0 || set.Count < minSet.Count))
            {
                minSet = set;
            }
        }

        return minSet;
    }
}
