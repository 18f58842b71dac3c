/*
 * Loads every behavior tree from one XML config into a name-keyed dictionary and hands out
 * independent copies. BehaviorTreeConfig is an eagerly created singleton, so the file is read the
 * first time the class is touched.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace MelroLor
{
    [GenerateSerializers]
    [XmlRoot("behaviorTrees")]
    public class BehaviorTreesDictionary : SerializableDictionary<string, ObjectBehaviorTree>
    {
        public BehaviorTreesDictionary() {}

        protected override string ClassAutodetectionNamespace
        {
            get { return "MelroLor."; }
        }
    }

    public class BehaviorTreeConfig
    {
        private BehaviorTreesDictionary treesDictionary;

        private BehaviorTreeConfig()
        {
            treesDictionary = SerializationUtils.DeserializeXmlFile<BehaviorTreesDictionary>("Configs/behaviorTrees.xml");
        }

        private static BehaviorTreeConfig instance = new BehaviorTreeConfig();

        public static BehaviorTreeConfig Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// An unknown name logs an error and falls back to the tree named Error, so the config must
        /// contain that entry. The result is a clone, so each caller's tasks keep their own running
        /// state.
        /// </summary>
        public ObjectBehaviorTree GetTree(string objectType)
        {
            if (!treesDictionary.ContainsKey(objectType))
            {
                Debug.LogError(string.Format("Behavior tree {0} is not found", objectType));
                objectType = "Error";
            }
            return treesDictionary[objectType].Clone();
        }
    }
}
