/*
 * Turns in-memory dungeon state, build lists and monster descriptions into XML through the
 * XmlSerializationWriter helpers of the base class. The writers that check types share one
 * pattern. A null object gives a nil-marked element when isNullable is set and nothing otherwise.
 * A runtime type other than the method's own is either passed to the writer for that exact
 * subtype, with needType forced on, or rejected with an exception. The method then opens the
 * element, adds an optional xsi:type, writes attributes, writes child elements and closes the
 * element. Attributes are written before any child content because the underlying XML writer
 * cannot add attributes to an element once content has started.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using MelroLor;
using UnityEngine;
using System.Globalization;



namespace Mono.GeneratedSerializers.Literal {
    public partial class GeneratedWriter : System.Xml.Serialization.XmlSerializationWriter {
        /// <summary>
        /// Writes a GridObjectState, the root of the state hierarchy handled here. The exact-type
        /// chain below sends each listed subtype to its own writer. Example: a RoomGeneratorState
        /// goes to WriteObject_Generator and is written with xsi:type "Generator", so a reader can
        /// rebuild the concrete class. A subclass missing from the chain throws instead of being
        /// written as a plain GridObject.
        /// </summary>
        private void WriteObject_GridObject(MelroLor.GridObjectState ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            // With isNullable false, a null object leaves no trace in the output, so the parent
            // simply lacks this element.
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            // Comparing Type objects by reference matches the exact class only. A subtype never
            // counts as its base here, which is why every known subtype needs its own branch.
            System.Type type = ob.GetType();
            // The empty branch lets the plain base type fall through to the field-writing code
            // below the chain.
            if ((object)type == (object)typeof(global::MelroLor.GridObjectState)) {
            }
            else if ((object)type == (object)typeof(global::MelroLor.DungeonObjectState)) {
                // Passing true for needType makes the subtype writer emit xsi:type even when the
                // caller did not ask for it. Without it the element name alone could not tell the
                // subtype from the declared type. The return stops the base fields from being
                // written a second time.
                WriteObject_DungeonObject((global::MelroLor.DungeonObjectState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.RoomState)) {
                WriteObject_Room((global::MelroLor.RoomState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.LaboratoryState)) {
                WriteObject_Laboratory((global::MelroLor.LaboratoryState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.ObstacleState)) {
                WriteObject_Obstacle((global::MelroLor.ObstacleState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.RoomCollectableState)) {
                WriteObject_Collectable((global::MelroLor.RoomCollectableState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.RoomFactoryState)) {
                WriteObject_Factory((global::MelroLor.RoomFactoryState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.RoomGeneratorState)) {
                WriteObject_Generator((global::MelroLor.RoomGeneratorState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.RoomStorageState)) {
                WriteObject_Storage((global::MelroLor.RoomStorageState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.RoomSkillFactoryState)) {
                WriteObject_SkillFactory((global::MelroLor.RoomSkillFactoryState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.BasicMonsterState)) {
                WriteObject_Monster((global::MelroLor.BasicMonsterState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else {
                // A type outside the known set cannot be serialized faithfully, so it is rejected
                // rather than truncated to the base fields.
                throw CreateUnknownTypeException(ob);
            }
            // When writeWrappingElem is false the caller has already opened the element. In that
            // case the attributes below go onto the caller's element.
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            // xsi:type names the XML type GridObject, with an empty namespace, so a reader can
            // pick the matching class.
            if (needType) WriteXsiType("GridObject", "");
            // The enum goes through GetEnumValue_EObjectKind, which returns its XML text, rather
            // than being written as a number. It must be written before the ShapeOfObject child
            // element opens.
            WriteAttribute("kind", "", GetEnumValue_EObjectKind(((global::MelroLor.GridObjectState)ob).ObjectKind));
            WriteAttribute("prefab", "", ((global::MelroLor.GridObjectState)ob).PrefabId);
            // The shape is a nested element and is not nullable. A null ShapeOfObject writes
            // nothing, so readers must cope with a missing ShapeOfObject.
            WriteObject_shape(((global::MelroLor.GridObjectState)ob).ShapeOfObject, "ShapeOfObject", "", false, false, true);
            if (writeWrappingElem) WriteEndElement(ob);
        }
        
        /// <summary>
        /// Writes an integer pair as two child elements, x and y. The exact-type check rejects any
        /// other closed form of the generic ValuePair.
        /// </summary>
        private void WriteObject_ValuePairOfInt32(MelroLor.GridObjectState.ValuePair<int> ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            if ((object)type == (object)typeof(global::MelroLor.GridObjectState.ValuePair<int>)) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("ValuePairOfInt32", "");
            // Invariant culture keeps the text independent of the machine's locale. For example,
            // -3 becomes "-3" on every system.
            WriteElementString("x", "", ((int)ob.x).ToString(System.Globalization.CultureInfo.InvariantCulture));
            WriteElementString("y", "", ((int)ob.y).ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (writeWrappingElem) WriteEndElement(ob);
        }
        
        /// <summary>
        /// Writes a Shape as attributes, followed by its nested Zones as child "shape" elements.
        /// The method calls itself for each zone, so zones can nest to any depth and each level
        /// adds one call to the stack.
        /// </summary>
        private void WriteObject_shape(MelroLor.GridObjectState.Shape ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            // Only the Shape class itself is accepted, so a subclass of Shape throws rather than
            // losing its extra data.
            if ((object)type == (object)typeof(global::MelroLor.GridObjectState.Shape)) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("shape", "");
            // CategoryMask is turned into enum text by GetEnumValue_EShape. All five attributes
            // come before the zone children, as the XML writer requires.
            WriteAttribute("category", "", GetEnumValue_EShape(((global::MelroLor.GridObjectState.Shape)ob).CategoryMask));
            // Width and height are floats written with invariant culture, so 1.5 is written as
            // "1.5", never "1,5", whatever the locale.
            WriteAttribute("width", "", ((float)((global::MelroLor.GridObjectState.Shape)ob).Width).ToString(System.Globalization.CultureInfo.InvariantCulture));
            WriteAttribute("height", "", ((float)((global::MelroLor.GridObjectState.Shape)ob).Height).ToString(System.Globalization.CultureInfo.InvariantCulture));
            WriteAttribute("x", "", ((int)((global::MelroLor.GridObjectState.Shape)ob).X).ToString(System.Globalization.CultureInfo.InvariantCulture));
            WriteAttribute("y", "", ((int)((global::MelroLor.GridObjectState.Shape)ob).Y).ToString(System.Globalization.CultureInfo.InvariantCulture));
            {
                // The array is read once into a local only to test it for null. A null Zones array
                // writes no zone elements at all, and an empty array writes the same output.
                global::MelroLor.GridObjectState.Shape[] zones = ((global::MelroLor.GridObjectState.Shape)ob).Zones;
                if (zones != null) {
                    for (int i = 0; i < zones.Length; i++) {
                        // Zones are written with isNullable false, so a null slot in the array is
                        // skipped silently. Each zone is a full element named "shape", without
                        // xsi:type.
                        WriteObject_shape(((global::MelroLor.GridObjectState.Shape)ob).Zones[i], "shape", "", false, false, true);
                    }
                }
            }
            if (writeWrappingElem) WriteEndElement(ob);
        }
        
        /// <summary>
        /// Writes a bare Shape array as a list of "shape" elements. Unlike Zones inside a shape,
        /// null entries here keep their place.
        /// </summary>
        private void WriteObject_ArrayOfShape(MelroLor.GridObjectState.Shape[] ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            if ((object)type == (object)typeof(global::MelroLor.GridObjectState.Shape[])) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("ArrayOfShape", "");
            for (int i = 0; i < ((global::MelroLor.GridObjectState.Shape[])ob).Length; i++) {
                // isNullable is true here, so a null entry becomes a nil-marked "shape" element.
                // Example: an array of three entries with a null in the middle still gives three
                // elements, which keeps the positions intact.
                WriteObject_shape(((global::MelroLor.GridObjectState.Shape[])ob)[i], "shape", "", true, false, true);
            }
            if (writeWrappingElem) WriteEndElement(ob);
        }
        
        /// <summary>
        /// Writes a LaboratoryState with the shared dungeon-object fields plus a ResearchProcess
        /// child. No subtypes are dispatched from here, so only the exact class is accepted.
        /// </summary>
        private void WriteObject_Laboratory(MelroLor.LaboratoryState ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            if ((object)type == (object)typeof(global::MelroLor.LaboratoryState)) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("Laboratory", "");
            WriteAttribute("kind", "", GetEnumValue_EObjectKind(((global::MelroLor.LaboratoryState)ob).ObjectKind));
            WriteAttribute("prefab", "", ((global::MelroLor.LaboratoryState)ob).PrefabId);
            WriteAttribute("type", "", GetEnumValue_EDungeonObjectType(((global::MelroLor.LaboratoryState)ob).ObjectType));
            WriteObject_shape(((global::MelroLor.LaboratoryState)ob).ShapeOfObject, "ShapeOfObject", "", false, false, true);
            // ObjectLevel is a child element, not an attribute, so it has to follow ShapeOfObject.
            // Invariant culture keeps the digits free of any locale.
            WriteElementString("ObjectLevel", "", ((int)((global::MelroLor.LaboratoryState)ob).ObjectLevel).ToString(System.Globalization.CultureInfo.InvariantCulture));
            // The research process is written by WriteObject_LastingProcess as a non-nullable
            // child. A null ResearchProcess therefore leaves no element.
            WriteObject_LastingProcess(((global::MelroLor.LaboratoryState)ob).ResearchProcess, "ResearchProcess", "", false, false, true);
            if (writeWrappingElem) WriteEndElement(ob);
        }
        
        /// <summary>
        /// Writes an ObstacleState: the kind, prefab and type attributes, then the shape and
        /// ObjectLevel children. It has no extra fields and no subtypes.
        /// </summary>
        private void WriteObject_Obstacle(MelroLor.ObstacleState ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            if ((object)type == (object)typeof(global::MelroLor.ObstacleState)) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("Obstacle", "");
            WriteAttribute("kind", "", GetEnumValue_EObjectKind(((global::MelroLor.ObstacleState)ob).ObjectKind));
            WriteAttribute("prefab", "", ((global::MelroLor.ObstacleState)ob).PrefabId);
            WriteAttribute("type", "", GetEnumValue_EDungeonObjectType(((global::MelroLor.ObstacleState)ob).ObjectType));
            WriteObject_shape(((global::MelroLor.ObstacleState)ob).ShapeOfObject, "ShapeOfObject", "", false, false, true);
            WriteElementString("ObjectLevel", "", ((int)((global::MelroLor.ObstacleState)ob).ObjectLevel).ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (writeWrappingElem) WriteEndElement(ob);
        }
        
        /// <summary>
        /// Writes a RoomCollectableState, or passes the object on to the factory or generator
        /// writer. The chain checks only the types this class can stand for. Each subtype writer
        /// then writes the same fields, including OutputContainer, under its own xsi:type.
        /// </summary>
        private void WriteObject_Collectable(MelroLor.RoomCollectableState ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            // The empty branch lets a plain RoomCollectableState fall through. The two branches
            // after it send the factory and generator subtypes to their own writers with needType
            // on.
            if ((object)type == (object)typeof(global::MelroLor.RoomCollectableState)) {
            }
            else if ((object)type == (object)typeof(global::MelroLor.RoomFactoryState)) {
                WriteObject_Factory((global::MelroLor.RoomFactoryState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.RoomGeneratorState)) {
                WriteObject_Generator((global::MelroLor.RoomGeneratorState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("Collectable", "");
            WriteAttribute("kind", "", GetEnumValue_EObjectKind(((global::MelroLor.RoomCollectableState)ob).ObjectKind));
            WriteAttribute("prefab", "", ((global::MelroLor.RoomCollectableState)ob).PrefabId);
            WriteAttribute("type", "", GetEnumValue_EDungeonObjectType(((global::MelroLor.RoomCollectableState)ob).ObjectType));
            WriteObject_shape(((global::MelroLor.RoomCollectableState)ob).ShapeOfObject, "ShapeOfObject", "", false, false, true);
            WriteElementString("ObjectLevel", "", ((int)((global::MelroLor.RoomCollectableState)ob).ObjectLevel).ToString(System.Globalization.CultureInfo.InvariantCulture));
            // OutputContainer is written as a non-nullable child by
            // WriteObject_LimitedValueOfInt32, so a null container leaves no element.
            WriteObject_LimitedValueOfInt32(((global::MelroLor.RoomCollectableState)ob).OutputContainer, "OutputContainer", "", false, false, true);
            if (writeWrappingElem) WriteEndElement(ob);
        }
        
        /// <summary>
        /// Writes a RoomFactoryState, passing RoomGeneratorState on to its own writer. The fields
        /// written are the same as for Collectable, and only the xsi:type name differs, which is
        /// what lets readers tell them apart.
        /// </summary>
        private void WriteObject_Factory(MelroLor.RoomFactoryState ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            if ((object)type == (object)typeof(global::MelroLor.RoomFactoryState)) {
            }
            else if ((object)type == (object)typeof(global::MelroLor.RoomGeneratorState)) {
                WriteObject_Generator((global::MelroLor.RoomGeneratorState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("Factory", "");
            WriteAttribute("kind", "", GetEnumValue_EObjectKind(((global::MelroLor.RoomFactoryState)ob).ObjectKind));
            WriteAttribute("prefab", "", ((global::MelroLor.RoomFactoryState)ob).PrefabId);
            WriteAttribute("type", "", GetEnumValue_EDungeonObjectType(((global::MelroLor.RoomFactoryState)ob).ObjectType));
            WriteObject_shape(((global::MelroLor.RoomFactoryState)ob).ShapeOfObject, "ShapeOfObject", "", false, false, true);
            WriteElementString("ObjectLevel", "", ((int)((global::MelroLor.RoomFactoryState)ob).ObjectLevel).ToString(System.Globalization.CultureInfo.InvariantCulture));
            WriteObject_LimitedValueOfInt32(((global::MelroLor.RoomFactoryState)ob).OutputContainer, "OutputContainer", "", false, false, true);
            if (writeWrappingElem) WriteEndElement(ob);
        }
        
        /// <summary>
        /// Writes a RoomGeneratorState. It is the end of the collectable, factory and generator
        /// chain, so it dispatches nothing further and accepts only its exact class.
        /// </summary>
        private void WriteObject_Generator(MelroLor.RoomGeneratorState ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            if ((object)type == (object)typeof(global::MelroLor.RoomGeneratorState)) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("Generator", "");
            WriteAttribute("kind", "", GetEnumValue_EObjectKind(((global::MelroLor.RoomGeneratorState)ob).ObjectKind));
            WriteAttribute("prefab", "", ((global::MelroLor.RoomGeneratorState)ob).PrefabId);
            WriteAttribute("type", "", GetEnumValue_EDungeonObjectType(((global::MelroLor.RoomGeneratorState)ob).ObjectType));
            WriteObject_shape(((global::MelroLor.RoomGeneratorState)ob).ShapeOfObject, "ShapeOfObject", "", false, false, true);
            WriteElementString("ObjectLevel", "", ((int)((global::MelroLor.RoomGeneratorState)ob).ObjectLevel).ToString(System.Globalization.CultureInfo.InvariantCulture));
            WriteObject_LimitedValueOfInt32(((global::MelroLor.RoomGeneratorState)ob).OutputContainer, "OutputContainer", "", false, false, true);
            if (writeWrappingElem) WriteEndElement(ob);
        }
        
        /// <summary>
        /// Writes a RoomSkillFactoryState with the common dungeon-object fields. It has no
        /// OutputContainer and accepts only its exact class.
        /// </summary>
        private void WriteObject_SkillFactory(MelroLor.RoomSkillFactoryState ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            if ((object)type == (object)typeof(global::MelroLor.RoomSkillFactoryState)) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("SkillFactory", "");
            WriteAttribute("kind", "", GetEnumValue_EObjectKind(((global::MelroLor.RoomSkillFactoryState)ob).ObjectKind));
            WriteAttribute("prefab", "", ((global::MelroLor.RoomSkillFactoryState)ob).PrefabId);
            WriteAttribute("type", "", GetEnumValue_EDungeonObjectType(((global::MelroLor.RoomSkillFactoryState)ob).ObjectType));
            WriteObject_shape(((global::MelroLor.RoomSkillFactoryState)ob).ShapeOfObject, "ShapeOfObject", "", false, false, true);
            WriteElementString("ObjectLevel", "", ((int)((global::MelroLor.RoomSkillFactoryState)ob).ObjectLevel).ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (writeWrappingElem) WriteEndElement(ob);
        }
        
        /// <summary>
        /// Writes a RoomState or dispatches to any of the six room subtypes below it. The branches
        /// cover subtypes of subtypes too, such as Generator, so one exact-type lookup reaches the
        /// final writer directly, without stepping through Collectable and Factory.
        /// </summary>
        private void WriteObject_Room(MelroLor.RoomState ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            // Only an object whose runtime class is RoomState itself reaches the room field
            // writing below. Every other listed type returns from its branch.
            if ((object)type == (object)typeof(global::MelroLor.RoomState)) {
            }
            else if ((object)type == (object)typeof(global::MelroLor.LaboratoryState)) {
                WriteObject_Laboratory((global::MelroLor.LaboratoryState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.RoomCollectableState)) {
                WriteObject_Collectable((global::MelroLor.RoomCollectableState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.RoomFactoryState)) {
                WriteObject_Factory((global::MelroLor.RoomFactoryState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.RoomGeneratorState)) {
                WriteObject_Generator((global::MelroLor.RoomGeneratorState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.RoomStorageState)) {
                WriteObject_Storage((global::MelroLor.RoomStorageState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.RoomSkillFactoryState)) {
                WriteObject_SkillFactory((global::MelroLor.RoomSkillFactoryState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("Room", "");
            WriteAttribute("kind", "", GetEnumValue_EObjectKind(((global::MelroLor.RoomState)ob).ObjectKind));
            WriteAttribute("prefab", "", ((global::MelroLor.RoomState)ob).PrefabId);
            WriteAttribute("type", "", GetEnumValue_EDungeonObjectType(((global::MelroLor.RoomState)ob).ObjectType));
            WriteObject_shape(((global::MelroLor.RoomState)ob).ShapeOfObject, "ShapeOfObject", "", false, false, true);
            WriteElementString("ObjectLevel", "", ((int)((global::MelroLor.RoomState)ob).ObjectLevel).ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (writeWrappingElem) WriteEndElement(ob);
        }
        
        /// <summary>
        /// Writes a RoomStorageState, passing RoomSkillFactoryState on to its own writer. The
        /// fields are the common set with no extras.
        /// </summary>
        private void WriteObject_Storage(MelroLor.RoomStorageState ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            if ((object)type == (object)typeof(global::MelroLor.RoomStorageState)) {
            }
            else if ((object)type == (object)typeof(global::MelroLor.RoomSkillFactoryState)) {
                WriteObject_SkillFactory((global::MelroLor.RoomSkillFactoryState)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("Storage", "");
            WriteAttribute("kind", "", GetEnumValue_EObjectKind(((global::MelroLor.RoomStorageState)ob).ObjectKind));
            WriteAttribute("prefab", "", ((global::MelroLor.RoomStorageState)ob).PrefabId);
            WriteAttribute("type", "", GetEnumValue_EDungeonObjectType(((global::MelroLor.RoomStorageState)ob).ObjectType));
            WriteObject_shape(((global::MelroLor.RoomStorageState)ob).ShapeOfObject, "ShapeOfObject", "", false, false, true);
            WriteElementString("ObjectLevel", "", ((int)((global::MelroLor.RoomStorageState)ob).ObjectLevel).ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (writeWrappingElem) WriteEndElement(ob);
        }
        
        /// <summary>
        /// Writes a BasicMonsterState with the common dungeon-object fields. No subtypes are
        /// handled.
        /// </summary>
        private void WriteObject_Monster(MelroLor.BasicMonsterState ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            if ((object)type == (object)typeof(global::MelroLor.BasicMonsterState)) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("Monster", "");
            WriteAttribute("kind", "", GetEnumValue_EObjectKind(((global::MelroLor.BasicMonsterState)ob).ObjectKind));
            WriteAttribute("prefab", "", ((global::MelroLor.BasicMonsterState)ob).PrefabId);
            WriteAttribute("type", "", GetEnumValue_EDungeonObjectType(((global::MelroLor.BasicMonsterState)ob).ObjectType));
            WriteObject_shape(((global::MelroLor.BasicMonsterState)ob).ShapeOfObject, "ShapeOfObject", "", false, false, true);
            WriteElementString("ObjectLevel", "", ((int)((global::MelroLor.BasicMonsterState)ob).ObjectLevel).ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (writeWrappingElem) WriteEndElement(ob);
        }
        
        /// <summary>
        /// Writes an ObjectToBuild, the base of the build entries. The two known subtypes go to
        /// their own writers with xsi:type set.
        /// </summary>
        private void WriteObject_Object(MelroLor.ObjectToBuild ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            if ((object)type == (object)typeof(global::MelroLor.ObjectToBuild)) {
            }
            else if ((object)type == (object)typeof(global::MelroLor.DungeonObjectToBuild)) {
                WriteObject_DungeonObject5((global::MelroLor.DungeonObjectToBuild)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else if ((object)type == (object)typeof(global::MelroLor.SkillToBuild)) {
                WriteObject_Skill((global::MelroLor.SkillToBuild)ob, element, namesp, isNullable, true, writeWrappingElem);
                return;
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            // A plain ObjectToBuild has no fields of its own here. It gives an empty element, with
            // xsi:type "Object" when needType is set.
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("Object", "");
            if (writeWrappingElem) WriteEndElement(ob);
        }

        /// <summary>
        /// Writes a DungeonObjectToBuild as one "id" attribute that holds its dungeon object type.
        /// Its xsi:type name is "DungeonObject", not the element name it gets inside build lists.
        /// </summary>
        private void WriteObject_DungeonObject5(MelroLor.DungeonObjectToBuild ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null) {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            if ((object)type == (object)typeof(global::MelroLor.DungeonObjectToBuild)) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("DungeonObject", "");
            // The Type field is written through GetEnumValue_EDungeonObjectType, the same
            // converter used for the "type" attribute of the state writers. A reader therefore
            // sees the same enum text in both places.
            WriteAttribute("id", "", GetEnumValue_EDungeonObjectType(((global::MelroLor.DungeonObjectToBuild)ob).Type));
            if (writeWrappingElem) WriteEndElement(ob);
        }
        
        /// <summary>
        /// Writes a SkillToBuild as one "id" attribute holding its skill type. Only the exact class
        /// is accepted.
        /// </summary>
        private void WriteObject_Skill(MelroLor.SkillToBuild ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            if ((object)type == (object)typeof(global::MelroLor.SkillToBuild)) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("Skill", "");
            // The skill enum is turned into text by GetEnumValue_ESkillType. A missing element or
            // a wrong converter would make the entry unreadable as a skill.
            WriteAttribute("id", "", GetEnumValue_ESkillType(((global::MelroLor.SkillToBuild)ob).Type));
            if (writeWrappingElem) WriteEndElement(ob);
        }
        
        /// <summary>
        /// Writes a BuildLevelsList as a sequence of "Object" and "Skill" elements, one for each
        /// non-null entry in ObjectsList, in list order.
        /// </summary>
        private void WriteObject_item(MelroLor.BuildLevelsList ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null)  {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            if ((object)type == (object)typeof(global::MelroLor.BuildLevelsList)) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("item", "");
            // A null list and an empty list give the same output: the wrapping element with no
            // children.
            if (((global::MelroLor.BuildLevelsList)ob).ObjectsList != null) {
                for (int i = 0; i < ((global::MelroLor.BuildLevelsList)ob).ObjectsList.Count; i++) {
                    // Null entries are dropped rather than written as nil elements. Example: the
                    // list [DungeonObjectToBuild, null, SkillToBuild] gives an Object element
                    // followed by a Skill element, and the positions after the null each shift
                    // down by one.
                    if (((global::MelroLor.BuildLevelsList)ob).ObjectsList[i] == null) continue;
                    {
                        // The element name is chosen from the entry's exact runtime type. needType
                        // is false, so the name alone marks which kind of entry it is and no
                        // xsi:type is written.
                        global::System.Type t = ((global::MelroLor.BuildLevelsList)ob).ObjectsList[i].GetType();
                        if ((object)t == (object)typeof(global::MelroLor.DungeonObjectToBuild)) {
                            // DungeonObjectToBuild entries are named "Object" inside the list,
                            // although their xsi:type name elsewhere is "DungeonObject".
                            WriteObject_DungeonObject5((global::MelroLor.DungeonObjectToBuild)((global::MelroLor.BuildLevelsList)ob).ObjectsList[i], "Object", "", false, false, true);
                        }
                        else if ((object)t == (object)typeof(global::MelroLor.SkillToBuild)) {
                            WriteObject_Skill((global::MelroLor.SkillToBuild)((global::MelroLor.BuildLevelsList)ob).ObjectsList[i], "Skill", "", false, false, true);
                        }
                        else {
                            // A plain ObjectToBuild, or any other subtype, has no element name in
                            // this list and stops the whole write with an exception.
                            throw CreateUnknownTypeException(((global::MelroLor.BuildLevelsList)ob).ObjectsList[i]);
                        }
                    }
                }
            }
            if (writeWrappingElem) WriteEndElement(ob);
        }

        /// <summary>
        /// The object writes its own XML through IXmlSerializable. needType and writeWrappingElem
        /// are ignored, and the wrapped flag passed on is always true.
        /// </summary>
        private void WriteObject_BuildTypesSerializable(MelroLor.BuildTypes.BuildTypesSerializable ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((object)(ob)) == null) {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            // WriteSerializable opens the element, calls the object's WriteXml and closes the
            // element. The content is entirely up to the BuildTypesSerializable implementation.
            WriteSerializable((IXmlSerializable)ob, element, namesp, isNullable, true);
        }

        /// <summary>
        /// Writes a MonsterInfo: text and number attributes first, then the levels, the default
        /// state and the shape as child elements. DefaultState is a polymorphic field, and its
        /// element name is picked from its runtime type.
        /// </summary>
        private void WriteObject_MonsterInfo(MelroLor.MonsterInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (ob == null) {
                if (isNullable) WriteNullTagLiteral(element, namesp);
                return;
            }
            System.Type type = ob.GetType();
            if ((object)type == (object)typeof(global::MelroLor.MonsterInfo)) {
            }
            else {
                throw CreateUnknownTypeException(ob);
            }
            if (writeWrappingElem) WriteStartElement(element, namesp, ob);
            if (needType) WriteXsiType("MonsterInfo", "");
            // These string fields are written as attributes, so they must all come before the
            // first child element, which is levels.
            WriteAttribute("ObjectName", "", ((global::MelroLor.MonsterInfo)ob).ObjectName);
            WriteAttribute("Description", "", ((global::MelroLor.MonsterInfo)ob).Description);
            WriteAttribute("FullDescription", "", ((global::MelroLor.MonsterInfo)ob).FullDescription);
            WriteAttribute("UpgradeResource", "", GetEnumValue_EResourceType(((global::MelroLor.MonsterInfo)ob).UpgradeResource));
            WriteAttribute("ObjectPrefabPath", "", ((global::MelroLor.MonsterInfo)ob).ObjectPrefabPath);
            WriteAttribute("IconSpriteName", "", ((global::MelroLor.MonsterInfo)ob).IconSpriteName);
            WriteAttribute("MonsterSize", "", ((int)((global::MelroLor.MonsterInfo)ob).MonsterSize).ToString(System.Globalization.CultureInfo.InvariantCulture));
            WriteAttribute("Behavior", "", ((global::MelroLor.MonsterInfo)ob).Behavior);
            WriteAttribute("SkillIcon", "", ((global::MelroLor.MonsterInfo)ob).SkillIcon);
            // XmlConvert gives the XML Schema text for the floating values, which does not depend
            // on the locale, so 0.5 becomes "0.5".
            WriteAttribute("AggroRadius", "", System.Xml.XmlConvert.ToString(((global::MelroLor.MonsterInfo)ob).AggroRadius));
            WriteAttribute("ShredCoeff", "", System.Xml.XmlConvert.ToString(((global::MelroLor.MonsterInfo)ob).ShredCoeff));
            // LevelInfoList goes through WriteObject_levels as a non-nullable child named
            // "levels".
            WriteObject_levels(((global::MelroLor.MonsterInfo)ob).LevelInfoList, "levels", "", false, false, true);
            // Unlike the exact-type chains above, these checks use "is", which also matches
            // subclasses. For that reason each derived type is tested before its base. Generator
            // comes before Factory, Factory before Collectable, SkillFactory before Storage, and
            // all room types before Room. Otherwise a RoomGeneratorState would be written as a
            // Factory element.
            if (((global::MelroLor.MonsterInfo)ob).DefaultState is global::MelroLor.LaboratoryState) {
                WriteObject_Laboratory((global::MelroLor.LaboratoryState)((global::MelroLor.MonsterInfo)ob).DefaultState, "Laboratory", "", false, false, true);
            }
            else if (((global::MelroLor.MonsterInfo)ob).DefaultState is global::MelroLor.ObstacleState) {
                WriteObject_Obstacle((global::MelroLor.ObstacleState)((global::MelroLor.MonsterInfo)ob).DefaultState, "Obstacle", "", false, false, true);
            }
            else if (((global::MelroLor.MonsterInfo)ob).DefaultState is global::MelroLor.RoomGeneratorState) {
                WriteObject_Generator((global::MelroLor.RoomGeneratorState)((global::MelroLor.MonsterInfo)ob).DefaultState, "Generator", "", false, false, true);
            }
            else if (((global::MelroLor.MonsterInfo)ob).DefaultState is global::MelroLor.RoomSkillFactoryState) {
                WriteObject_SkillFactory((global::MelroLor.RoomSkillFactoryState)((global::MelroLor.MonsterInfo)ob).DefaultState, "SkillFactory", "", false, false, true);
            }
            else if (((global::MelroLor.MonsterInfo)ob).DefaultState is global::MelroLor.RoomFactoryState) {
                WriteObject_Factory((global::MelroLor.RoomFactoryState)((global::MelroLor.MonsterInfo)ob).DefaultState, "Factory", "", false, false, true);
            }
            else if (((global::MelroLor.MonsterInfo)ob).DefaultState is global::MelroLor.RoomCollectableState) {
                WriteObject_Collectable((global::MelroLor.RoomCollectableState)((global::MelroLor.MonsterInfo)ob).DefaultState, "Collectable", "", false, false, true);
            }
            else if (((global::MelroLor.MonsterInfo)ob).DefaultState is global::MelroLor.RoomStorageState) {
                WriteObject_Storage((global::MelroLor.RoomStorageState)((global::MelroLor.MonsterInfo)ob).DefaultState, "Storage", "", false, false, true);
            }
            else if (((global::MelroLor.MonsterInfo)ob).DefaultState is global::MelroLor.RoomState) {
                WriteObject_Room((global::MelroLor.RoomState)((global::MelroLor.MonsterInfo)ob).DefaultState, "Room", "", false, false, true);
            }
            else if (((global::MelroLor.MonsterInfo)ob).DefaultState is global::MelroLor.BasicMonsterState) {
                WriteObject_Monster((global::MelroLor.BasicMonsterState)((global::MelroLor.MonsterInfo)ob).DefaultState, "Monster", "", false, false, true);
            }
            else if (((global::MelroLor.MonsterInfo)ob).DefaultState is global::MelroLor.DungeonObjectState) {
                WriteObject_DungeonObject((global::MelroLor.DungeonObjectState)((global::MelroLor.MonsterInfo)ob).DefaultState, "DungeonObject", "", false, false, true);
            }
            // The MonsterInfo shape is written as a "shape" element after the default state and is
            // not nullable. A null Shape leaves no element.
            WriteObject_shape(((global::MelroLor.MonsterInfo)ob).Shape, "shape", "", false, false, true);
            if (writeWrappingElem) WriteEndElement(ob);
        }
    }

}
