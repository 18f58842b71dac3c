/*
 * Writes game data objects as XML elements and attributes through the XmlSerializationWriter base:
 * behavior tree tasks, bot and daily reward level lists, effect levels, modifiers, equipment and
 * effect dictionaries, and dungeon object states. Each WriteObject_ method takes the object, an
 * element name, a namespace and three flags. A null object writes a nil tag or nothing. Any other
 * object must match an exact runtime type, or the method throws. Writers for a base type send
 * derived objects to their own writers with needType set, so an xsi:type attribute tells the
 * reader the concrete type. The any and all writers recurse through child tasks, and the
 * dictionary and table types write themselves through IXmlSerializable. Every method shares the
 * base writer's output stream, so each start element has to be closed by the same call that opened
 * it.
 */
namespace Mono.GeneratedSerializers.Literal {
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    
    public partial class GeneratedWriter : XmlSerializationWriter {
        /// <summary>
        /// Writes a GoToTask as one element carrying a Target attribute. The any and all writers
        /// call it with needType false and the wrapper on, because the element name goTo already
        /// identifies the type. WriteObject_Task calls it with needType true, which adds xsi:type
        /// goTo.
        /// </summary>
        private void WriteObject_goTo(global::MelroLor.GoToTask ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            // A null task produces an xsi:nil tag only when isNullable is true. Otherwise nothing
            // is written, and the element is simply absent from the caller's output.
            if (((global::MelroLor.GoToTask)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.GoToTask)ob).GetType();
            // The runtime type is compared for exact equality, not with is. A subclass of GoToTask
            // therefore fails this check and reaches CreateUnknownTypeException instead of being
            // written with the base layout.
            if ((type == typeof(global::MelroLor.GoToTask))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            // When writeWrappingElem is false, the attributes below go onto an element the caller
            // has already opened. In that case the caller also owns the matching end element.
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("goTo", "");
            }
            // The enum value becomes attribute text through GetEnumValue_ETargetType, so the
            // attribute carries whatever text that helper maps the value to.
            this.WriteAttribute("Target", "", this.GetEnumValue_ETargetType(((global::MelroLor.GoToTask)ob).Target));
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Writes an IsCharacterInAggroRadius as an element named isPlayerInAggroRadius with no
        /// attributes or children. The element name, not the class name, is what appears in the
        /// XML, so a reader has to match on isPlayerInAggroRadius.
        /// </summary>
        private void WriteObject_isPlayerInAggroRadius(global::MelroLor.IsCharacterInAggroRadius ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.IsCharacterInAggroRadius)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.IsCharacterInAggroRadius)ob).GetType();
            if ((type == typeof(global::MelroLor.IsCharacterInAggroRadius))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            // With no data to write, the output is an empty element, or an xsi:type only, when the
            // caller has opened the element itself.
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("isPlayerInAggroRadius", "");
            }
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Writes an IsCharacterInRoom as an empty isPlayerInRoom element. It follows the same
        /// null, exact-type and wrapper rules as the other task writers in this class.
        /// </summary>
        private void WriteObject_isPlayerInRoom(global::MelroLor.IsCharacterInRoom ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.IsCharacterInRoom)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.IsCharacterInRoom)ob).GetType();
            if ((type == typeof(global::MelroLor.IsCharacterInRoom))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("isPlayerInRoom", "");
            }
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Writes a SelectTargetTask as a select element with two enum attributes, each converted
        /// by its own GetEnumValue helper.
        /// </summary>
        private void WriteObject_select(global::MelroLor.SelectTargetTask ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.SelectTargetTask)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.SelectTargetTask)ob).GetType();
            if ((type == typeof(global::MelroLor.SelectTargetTask))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("select", "");
            }
            // The attribute names differ from the property names: TargetType is written as Target
            // and TargetPriority as Prefer. A reader has to use the attribute names shown here.
            this.WriteAttribute("Target", "", this.GetEnumValue_EMonsterSkillTarget(((global::MelroLor.SelectTargetTask)ob).TargetType));
            this.WriteAttribute("Prefer", "", this.GetEnumValue_ESkillTargetPriority(((global::MelroLor.SelectTargetTask)ob).TargetPriority));
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Writes a TimeoutTask as a timeout element with a numeric Duration and a boolean Repeat
        /// attribute.
        /// </summary>
        private void WriteObject_timeout(global::MelroLor.BehaviorTree.TimeoutTask ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.BehaviorTree.TimeoutTask)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.BehaviorTree.TimeoutTask)ob).GetType();
            if ((type == typeof(global::MelroLor.BehaviorTree.TimeoutTask))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("timeout", "");
            }
            // The cast to float selects the float overload of XmlConvert.ToString, which formats
            // without regard to the current culture. For example, 2.5 is written as "2.5" even on
            // a machine whose locale uses a comma, and positive infinity becomes "INF".
            this.WriteAttribute("Duration", "", global::System.Xml.XmlConvert.ToString(((float)(((global::MelroLor.BehaviorTree.TimeoutTask)ob).Duration))));
            // Writes lowercase "true" or "false", the xs:boolean form. Calling bool.ToString would
            // produce "True" or "False" instead.
            this.WriteAttribute("Repeat", "", ((global::MelroLor.BehaviorTree.TimeoutTask)ob).Repeat ? "true" : "false");
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Writes a UseSkillTask as a use element whose Skill attribute comes from
        /// behaviorSkillType through GetEnumValue_EBehaviorSkillType.
        /// </summary>
        private void WriteObject_use(global::MelroLor.UseSkillTask ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.UseSkillTask)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.UseSkillTask)ob).GetType();
            if ((type == typeof(global::MelroLor.UseSkillTask))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("use", "");
            }
            this.WriteAttribute("Skill", "", this.GetEnumValue_EBehaviorSkillType(((global::MelroLor.UseSkillTask)ob).behaviorSkillType));
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Writes an ObjectBehaviorTree as a tree element holding at most one child for its
        /// RootTask. That child is written as all for a Sequence or any for a Selector, and those
        /// writers recurse through the rest of the tree.
        /// </summary>
        private void WriteObject_tree(global::MelroLor.ObjectBehaviorTree ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.ObjectBehaviorTree)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.ObjectBehaviorTree)ob).GetType();
            if ((type == typeof(global::MelroLor.ObjectBehaviorTree))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("tree", "");
            }
            // The root is tested with is, so a subclass of Sequence or Selector passes here.
            // WriteObject_all and WriteObject_any then check the exact type and throw for it. A
            // null root, or a root of any other task type, leaves the tree element with no child.
            if ((((object)((global::MelroLor.ObjectBehaviorTree)ob).RootTask) is global::MelroLor.BehaviorTree.Sequence)) {
                this.WriteObject_all(((global::MelroLor.BehaviorTree.Sequence)((global::MelroLor.ObjectBehaviorTree)ob).RootTask), "all", "", false, false, true);
            }
            else {
                // Selector is tested only after Sequence has failed, so each root gets exactly one
                // child element.
                if ((((object)((global::MelroLor.ObjectBehaviorTree)ob).RootTask) is global::MelroLor.BehaviorTree.Selector)) {
                    this.WriteObject_any(((global::MelroLor.BehaviorTree.Selector)((global::MelroLor.ObjectBehaviorTree)ob).RootTask), "any", "", false, false, true);
                }
            }
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Writes a Selector as an any element containing one child element per non-null child
        /// task, in list order. WriteObject_all repeats the same dispatch for Sequence.
        /// </summary>
        private void WriteObject_any(global::MelroLor.BehaviorTree.Selector ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.BehaviorTree.Selector)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.BehaviorTree.Selector)ob).GetType();
            if ((type == typeof(global::MelroLor.BehaviorTree.Selector))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("any", "");
            }
            // A null children list writes no child elements, but the any element itself is still
            // opened and closed, so the result is an empty any.
            if ((((global::MelroLor.BehaviorTree.Selector)ob).children != null)) {
                for (int i = 0; (i < ((global::MelroLor.BehaviorTree.Selector)ob).children.Count); i = (i + 1)) {
                    global::MelroLor.BehaviorTree.Task selTask = ((global::MelroLor.BehaviorTree.Selector)ob).children[i];
                    
                    // A null entry is skipped and writes no element. For example, a list of goTo,
                    // null, use is written as two child elements, and a reader cannot see that a
                    // null sat between them.
                    if (selTask == null) {
                        continue;
                    }
                    // Children are matched by exact runtime type. The tests are mutually
                    // exclusive, so their order does not change the result. Each child is written
                    // with its own element name, isNullable false, needType false and the wrapper
                    // on, so the element name alone identifies the type.
                    if (selTask.GetType() == typeof(global::MelroLor.CallForBackup)) {
                        this.WriteObject_callForBackup(((global::MelroLor.CallForBackup)(((global::MelroLor.BehaviorTree.Selector)ob).children[i])), "callForBackup", "", false, false, true);
                    }
                    else {
                        if (selTask.GetType() == typeof(global::MelroLor.IsCharacterInAggroRadius)) {
                            this.WriteObject_isPlayerInAggroRadius(((global::MelroLor.IsCharacterInAggroRadius)(((global::MelroLor.BehaviorTree.Selector)ob).children[i])), "isPlayerInAggroRadius", "", false, false, true);
                        }
                        else {
                            if (selTask.GetType() == typeof(global::MelroLor.BehaviorTree.TimeoutTask)) {
                                this.WriteObject_timeout(((global::MelroLor.BehaviorTree.TimeoutTask)(((global::MelroLor.BehaviorTree.Selector)ob).children[i])), "timeout", "", false, false, true);
                            }
                            else {
                                if (selTask.GetType() == typeof(global::MelroLor.GoToTask)) {
                                    this.WriteObject_goTo(((global::MelroLor.GoToTask)(((global::MelroLor.BehaviorTree.Selector)ob).children[i])), "goTo", "", false, false, true);
                                }
                                else {
                                    if (selTask.GetType() == typeof(global::MelroLor.IsCharacterInRoom)) {
                                        this.WriteObject_isPlayerInRoom(((global::MelroLor.IsCharacterInRoom)(((global::MelroLor.BehaviorTree.Selector)ob).children[i])), "isPlayerInRoom", "", false, false, true);
                                    }
                                    else {
                                        if (selTask.GetType() == typeof(global::MelroLor.SelectTargetTask)) {
                                            this.WriteObject_select(((global::MelroLor.SelectTargetTask)(((global::MelroLor.BehaviorTree.Selector)ob).children[i])), "select", "", false, false, true);
                                        }
                                        else {
                                            if (selTask.GetType() == typeof(global::MelroLor.UseSkillTask)) {
                                                this.WriteObject_use(((global::MelroLor.UseSkillTask)(((global::MelroLor.BehaviorTree.Selector)ob).children[i])), "use", "", false, false, true);
                                            }
                                            else {
                                                // A nested Sequence or Selector recurses into
                                                // WriteObject_all or WriteObject_any. The recursion
                                                // goes one call deeper for each nested composite, so
                                                // output depth matches tree depth.
                                                if (selTask.GetType() == typeof(global::MelroLor.BehaviorTree.Sequence)) {
                                                    this.WriteObject_all(((global::MelroLor.BehaviorTree.Sequence)(((global::MelroLor.BehaviorTree.Selector)ob).children[i])), "all", "", false, false, true);
                                                }
                                                else {
                                                    if (selTask.GetType() == typeof(global::MelroLor.BehaviorTree.Selector)) {
                                                        this.WriteObject_any(((global::MelroLor.BehaviorTree.Selector)(((global::MelroLor.BehaviorTree.Selector)ob).children[i])), "any", "", false, false, true);
                                                    }
                                                    else {
                                                        // Any other type throws, including a plain Task, a
                                                        // CompositeTask or a subclass of a listed type.
                                                        // Siblings written before it stay in the output, and
                                                        // the current element is left open.
                                                        throw this.CreateUnknownTypeException(((object)((global::MelroLor.BehaviorTree.Selector)ob).children[i]));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Writes a Sequence as an all element. Its child handling is the same as in
        /// WriteObject_any: null lists and null entries write nothing, and unknown types throw.
        /// </summary>
        private void WriteObject_all(global::MelroLor.BehaviorTree.Sequence ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.BehaviorTree.Sequence)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.BehaviorTree.Sequence)ob).GetType();
            if ((type == typeof(global::MelroLor.BehaviorTree.Sequence))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("all", "");
            }
            // As in WriteObject_any, a null list still produces an empty all element.
            if ((((global::MelroLor.BehaviorTree.Sequence)ob).children != null)) {
                for (int i = 0; (i < ((global::MelroLor.BehaviorTree.Sequence)ob).children.Count); i = (i + 1)) {
                    global::MelroLor.BehaviorTree.Task seqTask = ((global::MelroLor.BehaviorTree.Sequence)ob).children[i];
                    
                    // Null children are dropped without a placeholder, so the written order is the
                    // list order with the nulls removed.
                    if (seqTask == null) {
                        continue;
                    }
                    if (seqTask.GetType() == typeof(global::MelroLor.CallForBackup)) {
                        this.WriteObject_callForBackup(((global::MelroLor.CallForBackup)(((global::MelroLor.BehaviorTree.Sequence)ob).children[i])), "callForBackup", "", false, false, true);
                    }
                    else {
                        if (seqTask.GetType() == typeof(global::MelroLor.IsCharacterInAggroRadius)) {
                            this.WriteObject_isPlayerInAggroRadius(((global::MelroLor.IsCharacterInAggroRadius)(((global::MelroLor.BehaviorTree.Sequence)ob).children[i])), "isPlayerInAggroRadius", "", false, false, true);
                        }
                        else {
                            if (seqTask.GetType() == typeof(global::MelroLor.BehaviorTree.TimeoutTask)) {
                                this.WriteObject_timeout(((global::MelroLor.BehaviorTree.TimeoutTask)(((global::MelroLor.BehaviorTree.Sequence)ob).children[i])), "timeout", "", false, false, true);
                            }
                            else {
                                if (seqTask.GetType() == typeof(global::MelroLor.GoToTask)) {
                                    this.WriteObject_goTo(((global::MelroLor.GoToTask)(((global::MelroLor.BehaviorTree.Sequence)ob).children[i])), "goTo", "", false, false, true);
                                }
                                else {
                                    if (seqTask.GetType() == typeof(global::MelroLor.IsCharacterInRoom)) {
                                        this.WriteObject_isPlayerInRoom(((global::MelroLor.IsCharacterInRoom)(((global::MelroLor.BehaviorTree.Sequence)ob).children[i])), "isPlayerInRoom", "", false, false, true);
                                    }
                                    else {
                                        if (seqTask.GetType() == typeof(global::MelroLor.SelectTargetTask)) {
                                            this.WriteObject_select(((global::MelroLor.SelectTargetTask)(((global::MelroLor.BehaviorTree.Sequence)ob).children[i])), "select", "", false, false, true);
                                        }
                                        else {
                                            if (seqTask.GetType() == typeof(global::MelroLor.UseSkillTask)) {
                                                this.WriteObject_use(((global::MelroLor.UseSkillTask)(((global::MelroLor.BehaviorTree.Sequence)ob).children[i])), "use", "", false, false, true);
                                            }
                                            else {
                                                // The all and any writers call each other, so a
                                                // Sequence inside a Selector inside a Sequence comes
                                                // out as all, any, all nested in that order.
                                                if (seqTask.GetType() == typeof(global::MelroLor.BehaviorTree.Sequence)) {
                                                    this.WriteObject_all(((global::MelroLor.BehaviorTree.Sequence)(((global::MelroLor.BehaviorTree.Sequence)ob).children[i])), "all", "", false, false, true);
                                                }
                                                else {
                                                    if (seqTask.GetType() == typeof(global::MelroLor.BehaviorTree.Selector)) {
                                                        this.WriteObject_any(((global::MelroLor.BehaviorTree.Selector)(((global::MelroLor.BehaviorTree.Sequence)ob).children[i])), "any", "", false, false, true);
                                                    }
                                                    else {
                                                        throw this.CreateUnknownTypeException(((object)((global::MelroLor.BehaviorTree.Sequence)ob).children[i]));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Entry point for a value declared as the base Task type. A derived object is handed to
        /// its own writer with needType true, so xsi:type records the concrete class. The caller's
        /// element name, namespace, isNullable and wrapper flag pass through unchanged.
        /// </summary>
        private void WriteObject_Task(global::MelroLor.BehaviorTree.Task ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.BehaviorTree.Task)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.BehaviorTree.Task)ob).GetType();
            // An object whose runtime type is exactly Task falls through to the end, where it is
            // written as an empty element with xsi:type Task.
            if ((type == typeof(global::MelroLor.BehaviorTree.Task))) {
            }
            else {
                if ((type == typeof(global::MelroLor.CallForBackup))) {
                    // needType is forced to true here even when the caller passed false, because
                    // the declared type Task does not tell a reader which subclass to build.
                    this.WriteObject_callForBackup(((global::MelroLor.CallForBackup)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.IsCharacterInAggroRadius))) {
                    this.WriteObject_isPlayerInAggroRadius(((global::MelroLor.IsCharacterInAggroRadius)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.BehaviorTree.TimeoutTask))) {
                    this.WriteObject_timeout(((global::MelroLor.BehaviorTree.TimeoutTask)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.GoToTask))) {
                    this.WriteObject_goTo(((global::MelroLor.GoToTask)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.IsCharacterInRoom))) {
                    this.WriteObject_isPlayerInRoom(((global::MelroLor.IsCharacterInRoom)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.SelectTargetTask))) {
                    this.WriteObject_select(((global::MelroLor.SelectTargetTask)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.UseSkillTask))) {
                    this.WriteObject_use(((global::MelroLor.UseSkillTask)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                // CompositeTask is handled by WriteObject_CompositeTask. This is the only place in
                // this class that routes to it: the any and all child loops have no branch for it.
                if ((type == typeof(global::MelroLor.BehaviorTree.CompositeTask))) {
                    this.WriteObject_CompositeTask(((global::MelroLor.BehaviorTree.CompositeTask)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.BehaviorTree.Selector))) {
                    this.WriteObject_any(((global::MelroLor.BehaviorTree.Selector)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.BehaviorTree.Sequence))) {
                    this.WriteObject_all(((global::MelroLor.BehaviorTree.Sequence)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                // Any runtime type not listed, such as a subclass of a listed type, throws.
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("Task", "");
            }
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Writes a BotsList as a sequence of Level elements, one for each index from 0 to Count
        /// minus 1.
        /// </summary>
        private void WriteObject_BotLevels(global::MelroLor.BotsList ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            // The cast to object makes this a reference comparison with null, so any == operator
            // that BotsList might define is not used.
            if (((object)((global::MelroLor.BotsList)ob)) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((object)((global::MelroLor.BotsList)ob)).GetType();
            if ((type == typeof(global::MelroLor.BotsList))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("BotLevels", "");
            }
            // Items are written with isNullable true, so a null entry becomes a nil Level element
            // instead of disappearing. For example, three entries with the middle one null give
            // three Level elements, the second carrying xsi:nil, so positions are preserved,
            // unlike in the task lists.
            for (int i = 0; (i < ((global::MelroLor.BotsList)ob).Count); i = (i + 1)) {
                this.WriteObject_Level(((global::MelroLor.BotLevel)(((global::MelroLor.BotsList)ob)[i])), "Level", "", true, false, true);
            }
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Writes one BotLevel as a Level element with a DungeonId attribute.
        /// </summary>
        private void WriteObject_Level(global::MelroLor.BotLevel ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.BotLevel)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.BotLevel)ob).GetType();
            if ((type == typeof(global::MelroLor.BotLevel))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("Level", "");
            }
            // Formatting with the invariant culture keeps the number's text the same regardless of
            // the machine's locale settings.
            this.WriteAttribute("DungeonId", "", ((global::MelroLor.BotLevel)ob).DungeonId.ToString(((global::System.IFormatProvider)(global::System.Globalization.CultureInfo.InvariantCulture))));
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// ConvertationTable writes its own content through IXmlSerializable. needType and
        /// writeWrappingElem are not used. The final true argument makes WriteSerializable write
        /// the element named by element around whatever the object's WriteXml produces.
        /// </summary>
        private void WriteObject_ConvertationTable(global::MelroLor.ConvertationTable ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.ConvertationTable)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            this.WriteSerializable(((global::System.Xml.Serialization.IXmlSerializable)(ob)), element, namesp, isNullable, true);
        }
        /// <summary>
        /// Writes a DailyRewardsList with the same layout as BotLevels. Items are also named Level
        /// but go through WriteObject_Level4, so the attribute inside each Level depends on which
        /// list it belongs to.
        /// </summary>
        private void WriteObject_RewardLevels(global::MelroLor.DailyRewardsList ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((object)((global::MelroLor.DailyRewardsList)ob)) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((object)((global::MelroLor.DailyRewardsList)ob)).GetType();
            if ((type == typeof(global::MelroLor.DailyRewardsList))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("RewardLevels", "");
            }
            for (int i = 0; (i < ((global::MelroLor.DailyRewardsList)ob).Count); i = (i + 1)) {
                // isNullable true again keeps a null entry as a nil Level element, so the index of
                // each reward survives in the output.
                this.WriteObject_Level4(((global::MelroLor.DailyLevel)(((global::MelroLor.DailyRewardsList)ob)[i])), "Level", "", true, false, true);
            }
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Writes one DailyLevel as a Level element whose only attribute is PremiumReward,
        /// formatted with the invariant culture.
        /// </summary>
        private void WriteObject_Level4(global::MelroLor.DailyLevel ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.DailyLevel)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.DailyLevel)ob).GetType();
            if ((type == typeof(global::MelroLor.DailyLevel))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("Level", "");
            }
            this.WriteAttribute("PremiumReward", "", ((global::MelroLor.DailyLevel)ob).PremiumReward.ToString(((global::System.IFormatProvider)(global::System.Globalization.CultureInfo.InvariantCulture))));
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// EffectsDict is written by its own IXmlSerializable implementation, always inside an
        /// element named by element, whatever writeWrappingElem says.
        /// </summary>
        private void WriteObject_EffectsDict(global::MelroLor.EffectsDict ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((object)((global::MelroLor.EffectsDict)ob)) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            this.WriteSerializable(((global::System.Xml.Serialization.IXmlSerializable)(ob)), element, namesp, isNullable, true);
        }
        /// <summary>
        /// Writes an EffectInfo as an element with a TypeName attribute, followed by a levels child
        /// element produced by WriteObject_EffectLevelInfoList.
        /// </summary>
        private void WriteObject_EffectInfo(global::MelroLor.EffectInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.EffectInfo)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.EffectInfo)ob).GetType();
            if ((type == typeof(global::MelroLor.EffectInfo))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("EffectInfo", "");
            }
            // Attributes have to be written before any child element, because an XmlWriter cannot
            // add an attribute once element content has begun. TypeName therefore comes before the
            // levels child.
            this.WriteAttribute("TypeName", "", ((global::MelroLor.EffectInfo)ob).TypeName);
            // isNullable false means a null LevelInfoList writes nothing, so the EffectInfo
            // element then has no levels child at all.
            this.WriteObject_EffectLevelInfoList(((global::MelroLor.EffectInfo)ob).LevelInfoList, "levels", "", false, false, true);
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Entry point for a value declared as EffectBaseLevelInfo. SpeedEffectLevel and
        /// DamageOverTimeEffectLevel go to their own writers with needType true. Any other subclass
        /// throws, and an exact EffectBaseLevelInfo writes only Duration.
        /// </summary>
        private void WriteObject_EffectLevel(global::MelroLor.EffectBaseLevelInfo ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.EffectBaseLevelInfo)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.EffectBaseLevelInfo)ob).GetType();
            if ((type == typeof(global::MelroLor.EffectBaseLevelInfo))) {
            }
            else {
                if ((type == typeof(global::MelroLor.SpeedEffectLevel))) {
                    this.WriteObject_SpeedEffectLevel(((global::MelroLor.SpeedEffectLevel)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.DamageOverTimeEffectLevel))) {
                    this.WriteObject_DoTEffectLevel(((global::MelroLor.DamageOverTimeEffectLevel)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("EffectLevel", "");
            }
            // Duration is formatted with XmlConvert, which gives culture-invariant text for the
            // base level info.
            this.WriteAttribute("Duration", "", global::System.Xml.XmlConvert.ToString(((global::MelroLor.EffectBaseLevelInfo)ob).Duration));
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Writes a DamageOverTimeEffectLevel as a DoTEffectLevel element with Duration, Tick and
        /// DamagePerTick attributes. Duration is written here again rather than through the base
        /// writer.
        /// </summary>
        private void WriteObject_DoTEffectLevel(global::MelroLor.DamageOverTimeEffectLevel ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.DamageOverTimeEffectLevel)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.DamageOverTimeEffectLevel)ob).GetType();
            if ((type == typeof(global::MelroLor.DamageOverTimeEffectLevel))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("DoTEffectLevel", "");
            }
            this.WriteAttribute("Duration", "", global::System.Xml.XmlConvert.ToString(((global::MelroLor.DamageOverTimeEffectLevel)ob).Duration));
            this.WriteAttribute("Tick", "", global::System.Xml.XmlConvert.ToString(((global::MelroLor.DamageOverTimeEffectLevel)ob).Tick));
            // DamagePerTick uses ToString with the invariant culture, while Duration and Tick go
            // through XmlConvert. Both give locale-independent text for ordinary numbers.
            this.WriteAttribute("DamagePerTick", "", ((global::MelroLor.DamageOverTimeEffectLevel)ob).DamagePerTick.ToString(((global::System.IFormatProvider)(global::System.Globalization.CultureInfo.InvariantCulture))));
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Writes a SpeedEffectLevel as a SpeedEffectLevel element with Duration and
        /// SpeedMultiplier attributes.
        /// </summary>
        private void WriteObject_SpeedEffectLevel(global::MelroLor.SpeedEffectLevel ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.SpeedEffectLevel)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.SpeedEffectLevel)ob).GetType();
            if ((type == typeof(global::MelroLor.SpeedEffectLevel))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("SpeedEffectLevel", "");
            }
            this.WriteAttribute("Duration", "", global::System.Xml.XmlConvert.ToString(((global::MelroLor.SpeedEffectLevel)ob).Duration));
            // XmlConvert keeps the multiplier readable back regardless of locale. For example,
            // 1.25 is written as "1.25".
            this.WriteAttribute("SpeedMultiplier", "", global::System.Xml.XmlConvert.ToString(((global::MelroLor.SpeedEffectLevel)ob).SpeedMultiplier));
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// EquipSetsDict delegates to its IXmlSerializable implementation. A null value writes a
        /// nil tag only when isNullable is set.
        /// </summary>
        private void WriteObject_EquipSetsDict(global::MelroLor.EquipSetsDict ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((object)((global::MelroLor.EquipSetsDict)ob)) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            this.WriteSerializable(((global::System.Xml.Serialization.IXmlSerializable)(ob)), element, namesp, isNullable, true);
        }
        /// <summary>
        /// EquipDict is written the same way as EquipSetsDict. Its element content comes entirely
        /// from the object's own WriteXml.
        /// </summary>
        private void WriteObject_EquipDict(global::MelroLor.EquipDict ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((object)((global::MelroLor.EquipDict)ob)) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            this.WriteSerializable(((global::System.Xml.Serialization.IXmlSerializable)(ob)), element, namesp, isNullable, true);
        }
        /// <summary>
        /// ModifiersDict also delegates to IXmlSerializable. The object-cast null test compares
        /// references, so an overloaded == on the type is not involved.
        /// </summary>
        private void WriteObject_ModifiersDict(global::MelroLor.ModifiersDict ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((object)((global::MelroLor.ModifiersDict)ob)) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            this.WriteSerializable(((global::System.Xml.Serialization.IXmlSerializable)(ob)), element, namesp, isNullable, true);
        }
        /// <summary>
        /// Writes a Modifier as a Modifier element with a single Magnitude attribute, formatted
        /// with the invariant culture.
        /// </summary>
        private void WriteObject_Modifier(global::MelroLor.Modifier ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.Modifier)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.Modifier)ob).GetType();
            if ((type == typeof(global::MelroLor.Modifier))) {
            }
            else {
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("Modifier", "");
            }
            this.WriteAttribute("Magnitude", "", ((global::MelroLor.Modifier)ob).Magnitude.ToString(((global::System.IFormatProvider)(global::System.Globalization.CultureInfo.InvariantCulture))));
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
        /// <summary>
        /// Entry point for a value declared as DungeonObjectState. Each of the nine listed
        /// subclasses goes to its own writer with needType true. An exact DungeonObjectState writes
        /// the shared kind, prefab and type attributes plus its shape and level elements.
        /// </summary>
        private void WriteObject_DungeonObject(global::MelroLor.DungeonObjectState ob, string element, string namesp, bool isNullable, bool needType, bool writeWrappingElem) {
            if (((global::MelroLor.DungeonObjectState)ob) == null) {
                if (isNullable) {
                    this.WriteNullTagLiteral(element, namesp);
                }
                return;
            }
            global::System.Type type = ((global::MelroLor.DungeonObjectState)ob).GetType();
            if ((type == typeof(global::MelroLor.DungeonObjectState))) {
            }
            else {
                if ((type == typeof(global::MelroLor.RoomState))) {
                    this.WriteObject_Room(((global::MelroLor.RoomState)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.LaboratoryState))) {
                    this.WriteObject_Laboratory(((global::MelroLor.LaboratoryState)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.ObstacleState))) {
                    this.WriteObject_Obstacle(((global::MelroLor.ObstacleState)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.RoomCollectableState))) {
                    this.WriteObject_Collectable(((global::MelroLor.RoomCollectableState)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.RoomFactoryState))) {
                    this.WriteObject_Factory(((global::MelroLor.RoomFactoryState)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.RoomGeneratorState))) {
                    this.WriteObject_Generator(((global::MelroLor.RoomGeneratorState)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.RoomStorageState))) {
                    this.WriteObject_Storage(((global::MelroLor.RoomStorageState)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.RoomSkillFactoryState))) {
                    this.WriteObject_SkillFactory(((global::MelroLor.RoomSkillFactoryState)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                if ((type == typeof(global::MelroLor.BasicMonsterState))) {
                    this.WriteObject_Monster(((global::MelroLor.BasicMonsterState)(ob)), element, namesp, isNullable, true, writeWrappingElem);
                    return;
                }
                // A runtime type outside the nine listed subclasses and the base type throws
                // without writing anything.
                throw this.CreateUnknownTypeException(((object)ob));
            }
            if (writeWrappingElem) {
                this.WriteStartElement(element, namesp, ((object)ob));
            }
            if (needType) {
                this.WriteXsiType("DungeonObject", "");
            }
            // All three attributes come before the ShapeOfObject and ObjectLevel child elements,
            // because attributes cannot be added after element content has started.
            this.WriteAttribute("kind", "", this.GetEnumValue_EObjectKind(((global::MelroLor.DungeonObjectState)ob).ObjectKind));
            // PrefabId is written as the attribute text directly, with no conversion.
            this.WriteAttribute("prefab", "", ((global::MelroLor.DungeonObjectState)ob).PrefabId);
            this.WriteAttribute("type", "", this.GetEnumValue_EDungeonObjectType(((global::MelroLor.DungeonObjectState)ob).ObjectType));
            // ShapeOfObject is written with isNullable false, so a null shape leaves no
            // ShapeOfObject element.
            this.WriteObject_shape(((global::MelroLor.DungeonObjectState)ob).ShapeOfObject, "ShapeOfObject", "", false, false, true);
            // ObjectLevel is cast to int and written as element text with the invariant culture,
            // so the number appears, not a name. For example, a level whose int value is 3 is
            // written as an ObjectLevel element containing 3.
            this.WriteElementString("ObjectLevel", "", global::System.Convert.ToString(((int)(((global::MelroLor.DungeonObjectState)ob).ObjectLevel)), ((global::System.IFormatProvider)(global::System.Globalization.CultureInfo.InvariantCulture))));
            if (writeWrappingElem) {
                this.WriteEndElement(((object)ob));
            }
        }
    }
}
