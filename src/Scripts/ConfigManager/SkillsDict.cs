/*
 * XML config dictionary, rooted at Skills, mapping each skill type to its SkillInfo.
 */
using System.Xml.Serialization;
using PNet;

namespace MelroLor
{
  [XmlRoot("Skills")]
  public class SkillsDict : SerializableDictionary<ESkillType, SkillInfo>
  {
    protected override string ClassAutodetectionNamespace
    {
      get { return "MelroLor."; }
    }
  }
}
