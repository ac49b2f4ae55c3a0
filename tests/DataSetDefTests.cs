/*
 * Checks DataSetDef's static helpers against hand-worked cases: shared versus separate list
 * elements, element-wise list arithmetic, bounded in-place writes, the ordering of MIN_/MAX_
 * constant pairs, and the spread of Rand100 under a fixed seed. The assembly attribute below turns
 * off parallel test runs for the whole test assembly.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static DataSetDef;

// The engine, its random numbers and the save are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// DataSetDef's list and number helpers that the battle rests on.
public class DataSetDefTests
{
	class Box { public int v; }

	[Fact]
	public void SetInitialize_SharesOneObjectOrMakesSeparateOnes()
	{
		var shared = SetInitialize(3, new Box());
		shared[0].v = 7;
		Assert.All(shared, b => Assert.Equal(7, b.v));

		var separate = SetInitialize<Box>(3);
		separate[0].v = 7;
		Assert.Equal(new[] { 7, 0, 0 }, separate.Select(b => b.v));
	}

	[Fact]
	public void SetList2List_PairsUpToTheShorterList()
	{
		// Worked case: {2,5,9} times {2,2} gives {4,10}; the third element has no partner and is
		// dropped.
		Assert.Equal(new[] { 4, 10 }, SetList2List(new List<int> { 2, 5, 9 }, new List<int> { 2, 2 }, ENUM_SETPOWVAL.乗算));
		Assert.Equal(new[] { 1, 3 }, SetList2List(new List<int> { 2, 6 }, new List<int> { 2, 2 }, ENUM_SETPOWVAL.除算));
		Assert.Empty(SetList2List(null, new List<int> { 1 }, ENUM_SETPOWVAL.加算));
	}

	[Fact]
	public void SetList2Val_WritesInsideTheListOnly()
	{
		var lst = new List<int> { 10, 10, 10, 10 };
		// Expected: slots 1 and 2 get 5 and 6 added; the extra value 7 is not written anywhere.
		SetList2Val(lst, 2, 1, ENUM_SETPOWVAL.加算, 5, 6, 7);
		Assert.Equal(new[] { 10, 15, 16, 10 }, lst);
		// The single value 1 is subtracted from each of the three slots from index 1.
		SetList2Val(lst, 3, 1, ENUM_SETPOWVAL.減算, 1);
		Assert.Equal(new[] { 10, 14, 15, 9 }, lst);
		// A run that would pass the end of the four-element list leaves it unchanged, even the
		// in-range slot 3.
		SetList2Val(lst, 2, 3, ENUM_SETPOWVAL.代入, 0);
		Assert.Equal(new[] { 10, 14, 15, 9 }, lst);
	}

	[Fact]
	public void MinMaxPairs_AreOrdered()
	{
		var fields = typeof(DataSetDef).GetFields().Where(f => f.FieldType == typeof(int)).ToDictionary(f => f.Name, f => (int)f.GetValue(null));
		// Every int constant MIN_X that has a MAX_X partner must not exceed it; unpaired names are
		// not checked.
		Assert.DoesNotContain(fields, f => f.Key.StartsWith("MIN_") && fields.TryGetValue("MAX_" + f.Key.Substring(4), out int max) && f.Value > max);
	}

	[Fact]
	public void Rand100_StaysBelowHundred()
	{
		UnityEngine.Random.InitState(5);
		var first = Enumerable.Range(0, 500).Select(_ => Rand100()).ToList();
		// With seed 5, the 500 draws should come close to both ends of 0..99 without leaving it.
		Assert.InRange(first.Min(), 0, 5);
		Assert.InRange(first.Max(), 94, 99);
	}
}
