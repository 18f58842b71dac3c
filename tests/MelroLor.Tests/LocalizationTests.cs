using System.IO;
using MelroLor;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
	[Fact]
	public void StringsFileAnswersAKeyAndAFormat()
	{
		TextAsset strings = Resources.Load<TextAsset>("Configs/strings");
		LocalizedStrings.Instance.InitFromXML(new StringReader(strings.text));

		Assert.Equal("Boost", LocalizedStrings.Instance.GetString("boost_button"));
		Assert.Equal("Level 3", LocalizedStrings.Instance.GetFormatString("build_panel_title_level", 3));
		Assert.Equal(string.Empty, LocalizedStrings.Instance.GetString("no_such_key"));
	}
}
