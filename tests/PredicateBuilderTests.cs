/*
 * Builds predicates by chaining onto a constant seed and checks each compiled result against the
 * numbers 1 to 6.
 */
namespace Sailor.AI.Shared.Tests;

public class PredicateBuilderTests
{
    private static readonly int[] Numbers = { 1, 2, 3, 4, 5, 6 };

    [Fact]
    public void Chained_predicates_filter_a_list()
    {
        var between = PredicateBuilder.True<int>().And(x => x > 1).And(x => x < 5).Compile();
        // False is the seed for or-chains since false OR p equals p; True plays that role for And.
        var ends = PredicateBuilder.False<int>().OrElse(x => x == 1).Or(x => x == 6).Compile();

        Assert.Equal(new[] { 2, 3, 4 }, Numbers.Where(between));
        Assert.Equal(new[] { 1, 6 }, Numbers.Where(ends));
    }

    [Fact]
    public void OrAssign_tests_either_side_of_a_chain()
    {
        var outer = PredicateBuilder.False<int>().OrAssign(x => x < 2).OrAssign(x => x > 4).Compile();

        Assert.Equal(new[] { 1, 5, 6 }, Numbers.Where(outer));
    }
}
