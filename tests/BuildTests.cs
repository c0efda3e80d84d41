/*
 * Checks that Md5.Md5Sum gives the standard digest of "abc" and that XMLParser turns nested
 * elements into tables, with each element's text under "_text".
 */
using System.Collections;
using Boo.Lang.Runtime;
using Xunit;

public class BuildTests
{
	[Fact]
	public void Md5SumGivesTheKnownDigest()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5.Md5Sum("abc"));
	}

	[Fact]
	public void XMLParserGivesTheNestedTablesThatTheAdScriptsRead()
	{
		Hashtable xml = new XMLParser().Parse("<XML><RESULTS><LISTING><TITLE>A &amp; B</TITLE></LISTING><LISTING><TITLE>C</TITLE></LISTING></RESULTS></XML>");
		// Each element maps a child tag to a list with one table per occurrence, so every level
		// down is read through index 0.
		IList listings = (IList)((Hashtable)((IList)((Hashtable)((IList)xml["XML"])[0])["RESULTS"])[0])["LISTING"];
		Assert.Equal(2, RuntimeServices.GetProperty(listings, "length"));
		Assert.Equal("A & B", ((Hashtable)((IList)((Hashtable)listings[0])["TITLE"])[0])["_text"]);
		Assert.Equal("C", ((Hashtable)((IList)((Hashtable)listings[1])["TITLE"])[0])["_text"]);
	}
}
