/*
 * Checks MathFunctions' seeded random numbers: a seed always gives the same value, the unique seed
 * steps by one before each draw, and CoordToArray is row-major, so (3, 5) on a width of 4 gives 5
 * × 4 + 3 = 23.
 */
using Xunit;

public class CoreTests
{
	[Fact]
	public void SeededRandomRepeatsForASeedAndTheUniqueSeedStepsAndWraps()
	{
		Assert.Equal(MathFunctions.RandomSeeded(42, 0, 1000), MathFunctions.RandomSeeded(42, 0, 1000));
		Assert.Equal(MathFunctions.RandomSeeded(7, 0, 1000), MathFunctions.RandomSeeded(0, 1000));

		MathFunctions.seedAmount = 10;
		int value = MathFunctions.RandomSeededUnquie(0, 1000);
		Assert.Equal(11, MathFunctions.seedAmount);
		Assert.Equal(MathFunctions.RandomSeeded(11, 0, 1000), value);

		// At 100000 the counter goes back to 0 instead of stepping to 100001.
		MathFunctions.seedAmount = 100000;
		MathFunctions.RandomSeededUnquie(0, 4);
		Assert.Equal(0, MathFunctions.seedAmount);
	}

	[Fact]
	public void CoordToArrayIsRowMajor()
	{
		Assert.Equal(0, MathFunctions.CoordToArray(0, 0, 4));
		Assert.Equal(3, MathFunctions.CoordToArray(3, 0, 4));
		Assert.Equal(23, MathFunctions.CoordToArray(3, 5, 4));
	}
}
