/*
 * Checks that LookupSID.GetName resolves a known Unix user SID and returns an empty string for
 * unknown or malformed SIDs.
 */
using SIDUtilities;
using Xunit;

public class LookupSIDTests
{
	[Fact]
	public void GetName()
	{
		Assert.Equal("Unix User\\root", LookupSID.GetName("S-1-22-1-0"));
		Assert.Equal("", LookupSID.GetName("S-1-22-1-123456"));
		Assert.Equal("", LookupSID.GetName("S-1-22-1-x"));
	}
}
