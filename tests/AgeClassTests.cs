using Xunit;

public class AgeClassTests
{
    [Fact]
    public void CodesReadBackIntoTheClassTheyName()
    {
        string code = BSAgeClass.CreateCode(BSAgeClass.Gender.man, 30, 39);
        Assert.Equal("mas", code);
        BSAgeClass masters = BSAgeClass.CreateFromCode(code);
        Assert.True(masters.matches(35, BSAgeClass.Gender.man));
        Assert.False(masters.matches(40, BSAgeClass.Gender.man));
        Assert.False(masters.matches(35, BSAgeClass.Gender.woman));

        BSAgeClass range = BSAgeClass.CreateFromCode(BSAgeClass.CreateCode(BSAgeClass.Gender.coed, 12, 35));
        Assert.Equal(BSAgeClass.TYPE_RANGE, range.getRangeType());
        Assert.True(range.matches(20, BSAgeClass.Gender.woman));
    }
}
