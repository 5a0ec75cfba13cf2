using Xunit;

// The division codes (BSDivisionObject, BSOrganizationDivision): a legacy code stands for its class, any other class
// is coded by gender and range. (A computed code read back through a division: OrganizerDataTests.)
public class AgeClassTests
{
    [Fact]
    public void CodesReadBackIntoTheClassTheyName()
    {
        string code = BSAgeClass.CreateCode(BSAgeClass.Gender.man, 30, 39);
        Assert.Equal("mas", code);
        BSAgeClass masters = BSAgeClass.CreateFromCode(code);
        Assert.Equal(BSAgeClass.Gender.man, masters.getGender());
        Assert.Equal(30, masters.getAgeMin());
        Assert.Equal(39, masters.getAgeMax());

        BSAgeClass range = BSAgeClass.CreateFromCode(BSAgeClass.CreateCode(BSAgeClass.Gender.coed, 12, 35));
        Assert.Equal(BSAgeClass.TYPE_RANGE, range.getRangeType());
        Assert.Equal(BSAgeClass.Gender.coed, range.getGender());

        // An under class keeps its top age: "gu25" is 0..25, as CreateCode wrote it.
        BSAgeClass under = BSAgeClass.CreateFromCode(BSAgeClass.CreateCode(BSAgeClass.Gender.woman, 0, 25));
        Assert.Equal(BSAgeClass.TYPE_UNDER, under.getRangeType());
        Assert.Equal(25, under.getAgeMax());
    }
}
