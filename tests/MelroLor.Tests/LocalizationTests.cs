/*
 * Loads the strings config through the game's config reader, then checks a plain lookup, a
 * one-argument format, and that an unknown key returns an empty string.
 */
using System.IO;
using MelroLor;
using Xunit;

public class LocalizationTests
{
	[Fact]
	public void StringsFileLoadedAsTheGameLoadsItAnswersAKeyAndAFormat()
	{
		using (TextReader reader = ConfigFilesManager.GetConfigReader(@"Configs/strings.xml"))
			LocalizedStrings.Instance.InitFromXML(reader);

		Assert.Equal("Boost", LocalizedStrings.Instance.GetString("boost_button"));
		Assert.Equal(", level 3", LocalizedStrings.Instance.GetFormatString("build_panel_title_level", 3));
		Assert.Equal(string.Empty, LocalizedStrings.Instance.GetString("no_such_key"));
	}
}
