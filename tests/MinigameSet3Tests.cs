using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MinigameSet3Tests
{
	static MGCP_Suma Suma(int numButtons)
	{
		MGCP_Suma suma = new GameObject("Suma").AddComponent<MGCP_Suma>();
		suma.numButtons = numButtons;
		suma.numbers = new int[8];
		return suma;
	}

	[Theory]
	[InlineData(new int[] { 4, 5, 2, 8 }, 7, new int[] { 5, 2 })]
	[InlineData(new int[] { 1, 2, 3, 6 }, 6, new int[] { 6 })]
	[InlineData(new int[] { 9, 1, 3, 5, 4 }, 12, new int[] { 9, 3 })]
	[InlineData(new int[] { 4, 5, 2, 8 }, 3, new int[0])]
	[InlineData(new int[] { 4, 5, 2, 8 }, 0, new int[0])]
	public void GetMinSumSetGivesTheFewestNumbersReachingTheTargetOrNone(int[] numbers, int target, int[] expected)
	{
		using (new Play().Start())
		{
			Assert.Equal(expected, Suma(4).GetMinSumSet(numbers, target));
		}
	}

	[Theory]
	[InlineData(2, 3, 4)]
	[InlineData(3, 24, 6)]
	[InlineData(4, 30, 8)]
	[InlineData(2, 9, 8)]
	public void GenerateNewSetMakesTheTargetReachableWithRuleDistinctNumbersAndNoShortcut(int rule, int target, int numButtons)
	{
		using (new Play().Start())
		{
			MGCP_Suma suma = Suma(numButtons);
			for (int round = 0; round < 20; round++)
			{
				suma.GenerateNewSet(rule, target);
				int[] shown = suma.numbers.Take(numButtons).ToArray();
				Assert.Equal(numButtons, shown.Distinct().Count());
				Assert.All(shown, n => Assert.True(n > 0));
				List<int> solution = suma.GetMinSumSet(shown, target);
				Assert.Equal(rule, solution.Count);
				Assert.Equal(target, solution.Sum());
			}
		}
	}
}
