/*
 * Turns XML for behavior trees, bot level lists and daily reward lists into MelroLor objects by
 * walking an XmlReader element by element. Each ReadObject_ method expects the reader on its
 * element, optionally honors xsi:nil and checks xsi:type, builds the object through its
 * parameterless constructor (non-public allowed), copies known attributes, then consumes child
 * content through the end tag so the caller's reader sits after the element. Tree parsing is
 * recursive: tree reads one all or any root, and all and any read a list of child tasks, which may
 * themselves be all or any elements. Unrecognized attributes, elements and text go to the base
 * class's UnknownNode handling instead of stopping the read.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
namespace Mono.GeneratedSerializers.Literal {
public partial class GeneratedReader : XmlSerializationReader {

    /// <summary>
    /// Reads a goTo element into a GoToTask; its only data is the Target attribute, and any child
    /// content is passed to UnknownNode. isNullable lets xsi:nil yield null, and checkType rejects
    /// an xsi:type other than goTo in the empty namespace.
    /// </summary>
    public global::MelroLor.GoToTask ReadObject_goTo(bool isNullable, bool checkType) {
        global::MelroLor.GoToTask result = null;
        // ReadNull is only consulted when nullability is allowed; the all and any readers pass
        // false for their children, so a nil child is not turned into null here.
        if (isNullable && ReadNull()) return null;
        if (checkType) {
        // A missing xsi:type attribute leaves t null and the element is read as goTo; only a
        // present type with a different name or a non-empty namespace throws.
        System.Xml.XmlQualifiedName t = GetXsiType();
        if (t != null) {
        if (t.Name != "goTo" || t.Namespace != @"") throw CreateUnknownTypeException(t);
        }
        }
        // Passing true lets Activator use a non-public parameterless constructor, so the task type
        // needs no public one.
        result = (global::MelroLor.GoToTask)Activator.CreateInstance(typeof(global::MelroLor.GoToTask), true);
        Reader.MoveToElement();
        // Attributes are visited in document order; each recognized branch ends with continue, so
        // one attribute is handled at most once per pass.
        while (Reader.MoveToNextAttribute()) {
            // Matching needs both the local name and an empty namespace, so a Target attribute
            // carrying a namespace prefix falls through to UnknownNode.
            if (Reader.LocalName == @"Target" && Reader.NamespaceURI == @"") {
                // The raw attribute text goes to GetEnumValue_ETargetType, which decides how the
                // text maps to the enum.
                result.@Target = GetEnumValue_ETargetType(Reader.Value);
                continue;
            }
            // XmlReader exposes namespace declarations as attributes, so they are skipped here
            // rather than reported as unknown.
            if (IsXmlnsAttribute(Reader.Name)) {
                continue;
            }
            // Unknown attributes are reported but do not abort reading; anything not set keeps the
            // value the constructor gave it.
            UnknownNode((object)result);
        }
        // Moving back from the last attribute to the element node is needed before IsEmptyElement
        // and ReadStartElement, which act on the element itself.
        Reader.MoveToElement();
        Reader.MoveToElement();
        // A self-closing element like <goTo Target="..."/> has no end tag, so Skip consumes it and
        // the early return avoids ReadStartElement and ReadEndElement on a tag that is not there.
        if (Reader.IsEmptyElement) {
            Reader.Skip();
            return result;
        }
        // For an element with content, the start tag is consumed and MoveToContent skips
        // whitespace, comments and processing instructions to the next meaningful node.
        Reader.ReadStartElement();
        Reader.MoveToContent();
        // goTo defines no child elements, so every child element or text node is handed to
        // UnknownNode, which advances the reader; the loop ends at this element's end tag.
        while (Reader.NodeType != XmlNodeType.EndElement) {
            if (Reader.NodeType == XmlNodeType.Element) {
                UnknownNode((object)result);
            }
            else {
                UnknownNode((object)result);
            }
            Reader.MoveToContent();
        }
        // Consumes the matching end tag so the caller's reader is positioned just after this
        // element.
        ReadEndElement();
        return result;
    }

    /// <summary>
    /// Reads an isPlayerInAggroRadius element into IsCharacterInAggroRadius; no attributes or
    /// children are mapped, so apart from xmlns declarations everything inside goes to UnknownNode
    /// and the result carries only constructor defaults.
    /// </summary>
    public global::MelroLor.IsCharacterInAggroRadius ReadObject_isPlayerInAggroRadius(bool isNullable, bool checkType) {
        global::MelroLor.IsCharacterInAggroRadius result = null;
        if (isNullable && ReadNull()) return null;
        if (checkType) {
        System.Xml.XmlQualifiedName t = GetXsiType();
        if (t != null) {
        // The xsi:type check compares against the element name isPlayerInAggroRadius, not the
        // class name, so an xsi:type naming IsCharacterInAggroRadius throws.
        if (t.Name != "isPlayerInAggroRadius" || t.Namespace != @"") throw CreateUnknownTypeException(t);
        }
        }
        result = (global::MelroLor.IsCharacterInAggroRadius)Activator.CreateInstance(typeof(global::MelroLor.IsCharacterInAggroRadius), true);
        Reader.MoveToElement();
        while (Reader.MoveToNextAttribute()) {
            if (IsXmlnsAttribute(Reader.Name)) {
                continue;
            }
            UnknownNode((object)result);
        }
        Reader.MoveToElement();
        Reader.MoveToElement();
        // The self-closing form, the natural one for a condition with no data, returns right after
        // Skip.
        if (Reader.IsEmptyElement) {
            Reader.Skip();
            return result;
        }
        Reader.ReadStartElement();
        Reader.MoveToContent();
        while (Reader.NodeType != XmlNodeType.EndElement) {
            if (Reader.NodeType == XmlNodeType.Element) {
                UnknownNode((object)result);
            }
            else {
                UnknownNode((object)result);
            }
            Reader.MoveToContent();
        }
        ReadEndElement();
        return result;
    }

    /// <summary>
    /// Reads isPlayerInRoom into IsCharacterInRoom in the same shape as the aggro-radius reader:
    /// nothing is mapped from attributes or children, so the returned object holds only what its
    /// constructor sets.
    /// </summary>
    public global::MelroLor.IsCharacterInRoom ReadObject_isPlayerInRoom(bool isNullable, bool checkType) {
        global::MelroLor.IsCharacterInRoom result = null;
        if (isNullable && ReadNull()) return null;
        if (checkType) {
        System.Xml.XmlQualifiedName t = GetXsiType();
        if (t != null) {
        if (t.Name != "isPlayerInRoom" || t.Namespace != @"") throw CreateUnknownTypeException(t);
        }
        }
        result = (global::MelroLor.IsCharacterInRoom)Activator.CreateInstance(typeof(global::MelroLor.IsCharacterInRoom), true);
        Reader.MoveToElement();
        while (Reader.MoveToNextAttribute()) {
            if (IsXmlnsAttribute(Reader.Name)) {
                continue;
            }
            UnknownNode((object)result);
        }
        Reader.MoveToElement();
        Reader.MoveToElement();
        if (Reader.IsEmptyElement) {
            Reader.Skip();
            return result;
        }
        Reader.ReadStartElement();
        Reader.MoveToContent();
        while (Reader.NodeType != XmlNodeType.EndElement) {
            if (Reader.NodeType == XmlNodeType.Element) {
                UnknownNode((object)result);
            }
            else {
                UnknownNode((object)result);
            }
            Reader.MoveToContent();
        }
        ReadEndElement();
        return result;
    }

    /// <summary>
    /// Reads a select element into SelectTargetTask from two optional attributes: Target sets
    /// TargetType and Prefer sets TargetPriority, each through its own enum converter. An absent
    /// attribute leaves that property at its constructor value.
    /// </summary>
    public global::MelroLor.SelectTargetTask ReadObject_select(bool isNullable, bool checkType) {
        global::MelroLor.SelectTargetTask result = null;
        if (isNullable && ReadNull()) return null;
        if (checkType) {
        System.Xml.XmlQualifiedName t = GetXsiType();
        if (t != null) {
        if (t.Name != "select" || t.Namespace != @"") throw CreateUnknownTypeException(t);
        }
        }
        result = (global::MelroLor.SelectTargetTask)Activator.CreateInstance(typeof(global::MelroLor.SelectTargetTask), true);
        Reader.MoveToElement();
        while (Reader.MoveToNextAttribute()) {
            // The attribute name differs from the property: Target here feeds TargetType through
            // the EMonsterSkillTarget converter, while in goTo the same attribute name goes to a
            // Target property through a different enum.
            if (Reader.LocalName == @"Target" && Reader.NamespaceURI == @"") {
                result.@TargetType = GetEnumValue_EMonsterSkillTarget(Reader.Value);
                continue;
            }
            // Prefer maps to TargetPriority; attribute order in the element does not matter, since
            // each pass checks both names.
            if (Reader.LocalName == @"Prefer" && Reader.NamespaceURI == @"") {
                result.@TargetPriority = GetEnumValue_ESkillTargetPriority(Reader.Value);
                continue;
            }
            if (IsXmlnsAttribute(Reader.Name)) {
                continue;
            }
            UnknownNode((object)result);
        }
        Reader.MoveToElement();
        Reader.MoveToElement();
        if (Reader.IsEmptyElement) {
            Reader.Skip();
            return result;
        }
        Reader.ReadStartElement();
        Reader.MoveToContent();
        // No child elements are defined for select, so its content is drained through UnknownNode
        // until the end tag.
        while (Reader.NodeType != XmlNodeType.EndElement) {
            if (Reader.NodeType == XmlNodeType.Element) {
                UnknownNode((object)result);
            }
            else {
                UnknownNode((object)result);
            }
            Reader.MoveToContent();
        }
        ReadEndElement();
        return result;
    }

    /// <summary>
    /// Reads a timeout element into TimeoutTask from Duration and Repeat attributes. For example
    /// &lt;timeout Duration="2.5" Repeat="1"/&gt; gives Duration 2.5f and Repeat true, then returns
    /// at the empty-element check.
    /// </summary>
    public global::MelroLor.BehaviorTree.TimeoutTask ReadObject_timeout(bool isNullable, bool checkType) {
        global::MelroLor.BehaviorTree.TimeoutTask result = null;
        if (isNullable && ReadNull()) return null;
        if (checkType) {
        System.Xml.XmlQualifiedName t = GetXsiType();
        if (t != null) {
        if (t.Name != "timeout" || t.Namespace != @"") throw CreateUnknownTypeException(t);
        }
        }
        result = (global::MelroLor.BehaviorTree.TimeoutTask)Activator.CreateInstance(typeof(global::MelroLor.BehaviorTree.TimeoutTask), true);
        Reader.MoveToElement();
        while (Reader.MoveToNextAttribute()) {
            if (Reader.LocalName == @"Duration" && Reader.NamespaceURI == @"") {
                // XmlConvert.ToSingle parses with culture-independent XML Schema rules, so "2.5"
                // gives 2.5f while a comma decimal such as "2,5" or an empty value throws
                // FormatException.
                result.@Duration = System.Xml.XmlConvert.ToSingle(Reader.Value);
                continue;
            }
            if (Reader.LocalName == @"Repeat" && Reader.NamespaceURI == @"") {
                // XmlConvert.ToBoolean accepts true, false, 1 and 0 with surrounding whitespace
                // trimmed; other text such as "yes" or "True" throws FormatException.
                result.@Repeat = System.Xml.XmlConvert.ToBoolean(Reader.Value);
                continue;
            }
            if (IsXmlnsAttribute(Reader.Name)) {
                continue;
            }
            UnknownNode((object)result);
        }
        Reader.MoveToElement();
        Reader.MoveToElement();
        if (Reader.IsEmptyElement) {
            Reader.Skip();
            return result;
        }
        Reader.ReadStartElement();
        Reader.MoveToContent();
        // timeout has no child elements, so any content is passed to UnknownNode until the end tag
        // is reached.
        while (Reader.NodeType != XmlNodeType.EndElement) {
            if (Reader.NodeType == XmlNodeType.Element) {
                UnknownNode((object)result);
            }
            else {
                UnknownNode((object)result);
            }
            Reader.MoveToContent();
        }
        ReadEndElement();
        return result;
    }

    /// <summary>
    /// Reads a use element into UseSkillTask; its Skill attribute sets the behaviorSkillType field
    /// through GetEnumValue_EBehaviorSkillType, and without that attribute the field keeps its
    /// default.
    /// </summary>
    public global::MelroLor.UseSkillTask ReadObject_use(bool isNullable, bool checkType) {
        global::MelroLor.UseSkillTask result = null;
        if (isNullable && ReadNull()) return null;
        if (checkType) {
        System.Xml.XmlQualifiedName t = GetXsiType();
        if (t != null) {
        if (t.Name != "use" || t.Namespace != @"") throw CreateUnknownTypeException(t);
        }
        }
        result = (global::MelroLor.UseSkillTask)Activator.CreateInstance(typeof(global::MelroLor.UseSkillTask), true);
        Reader.MoveToElement();
        while (Reader.MoveToNextAttribute()) {
            if (Reader.LocalName == @"Skill" && Reader.NamespaceURI == @"") {
                result.@behaviorSkillType = GetEnumValue_EBehaviorSkillType(Reader.Value);
                continue;
            }
            if (IsXmlnsAttribute(Reader.Name)) {
                continue;
            }
            UnknownNode((object)result);
        }
        Reader.MoveToElement();
        Reader.MoveToElement();
        if (Reader.IsEmptyElement) {
            Reader.Skip();
            return result;
        }
        Reader.ReadStartElement();
        Reader.MoveToContent();
        while (Reader.NodeType != XmlNodeType.EndElement) {
            if (Reader.NodeType == XmlNodeType.Element) {
                UnknownNode((object)result);
            }
            else {
                UnknownNode((object)result);
            }
            Reader.MoveToContent();
        }
        ReadEndElement();
        return result;
    }

    /// <summary>
    /// Reads the root tree element into ObjectBehaviorTree, whose RootTask comes from the first all
    /// or any child; the tree element itself takes no attributes besides namespace declarations.
    /// </summary>
    public global::MelroLor.ObjectBehaviorTree ReadObject_tree(bool isNullable, bool checkType) {
        global::MelroLor.ObjectBehaviorTree result = null;
        if (isNullable && ReadNull()) return null;
        if (checkType) {
        System.Xml.XmlQualifiedName t = GetXsiType();
        if (t != null) {
        if (t.Name != "tree" || t.Namespace != @"") throw CreateUnknownTypeException(t);
        }
        }
        result = (global::MelroLor.ObjectBehaviorTree)Activator.CreateInstance(typeof(global::MelroLor.ObjectBehaviorTree), true);
        Reader.MoveToElement();
        while (Reader.MoveToNextAttribute()) {
            if (IsXmlnsAttribute(Reader.Name)) {
                continue;
            }
            UnknownNode((object)result);
        }
        Reader.MoveToElement();
        Reader.MoveToElement();
        // An empty <tree/> returns with RootTask never assigned, leaving whatever the constructor
        // set.
        if (Reader.IsEmptyElement) {
            Reader.Skip();
            return result;
        }
        Reader.ReadStartElement();
        Reader.MoveToContent();
        // gotBehavior0 admits exactly one root: once an all or any has been read, the
        // !gotBehavior0 test fails for later ones, so in <tree><all>...</all><any/></tree> the any
        // goes to UnknownNode and RootTask stays the Sequence.
        bool gotBehavior0 = false;
        while (Reader.NodeType != XmlNodeType.EndElement) {
            if (Reader.NodeType == XmlNodeType.Element) {
                if (Reader.LocalName == @"all" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    gotBehavior0 = true;
                    // isNullable false means xsi:nil is not checked for the root, while checkType
                    // true still rejects a mismatching xsi:type; the call reads the whole subtree
                    // before control returns here.
                    result.@RootTask = ReadObject_all(false, true);
                }
                else
                if (Reader.LocalName == @"any" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    gotBehavior0 = true;
                    result.@RootTask = ReadObject_any(false, true);
                }
                else {
                    // Any other child name, including a task such as goTo placed directly under
                    // tree, is not accepted as a root and goes to UnknownNode.
                    UnknownNode((object)result);
                }
            }
            else {
                UnknownNode((object)result);
            }
            Reader.MoveToContent();
        }
        ReadEndElement();
        return result;
    }

    /// <summary>
    /// Reads an any element into a Selector and fills its children list with child tasks in
    /// document order; all and any can nest freely because each calls the other's reader
    /// recursively. The children list is not null on either return path.
    /// </summary>
    public global::MelroLor.BehaviorTree.Selector ReadObject_any(bool isNullable, bool checkType) {
        global::MelroLor.BehaviorTree.Selector result = null;
        if (isNullable && ReadNull()) return null;
        if (checkType) {
        System.Xml.XmlQualifiedName t = GetXsiType();
        if (t != null) {
        if (t.Name != "any" || t.Namespace != @"") throw CreateUnknownTypeException(t);
        }
        }
        result = (global::MelroLor.BehaviorTree.Selector)Activator.CreateInstance(typeof(global::MelroLor.BehaviorTree.Selector), true);
        Reader.MoveToElement();
        while (Reader.MoveToNextAttribute()) {
            if (IsXmlnsAttribute(Reader.Name)) {
                continue;
            }
            UnknownNode((object)result);
        }
        Reader.MoveToElement();
        Reader.MoveToElement();
        if (Reader.IsEmptyElement) {
            Reader.Skip();
            // An empty <any/> still ends with a non-null children list, created here only if the
            // constructor did not already provide one.
            if ((object)(result.@children) == null) result.@children = new System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>();
            return result;
        }
        Reader.ReadStartElement();
        Reader.MoveToContent();
        bool gotBehavior0 = false;
        // A children list already set by the constructor is reused and appended to rather than
        // replaced, so any entries it holds stay ahead of those read from XML.
        System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task> a_500_2 = result.@children;
        if ((object)(a_500_2) == null) {
            a_500_2 = new System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>();
            result.@children = a_500_2;
        }
        int whileIterations0 = 0;
        // Each recognized child name selects the matching reader, whose result is upcast to Task
        // and appended; for <any><isPlayerInRoom/><goTo Target="..."/></any> the list ends as
        // IsCharacterInRoom followed by GoToTask.
        while (Reader.NodeType != XmlNodeType.EndElement) {
            if (Reader.NodeType == XmlNodeType.Element) {
                if (Reader.LocalName == @"timeout" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    // Child readers get isNullable false and checkType true: xsi:nil on a child is
                    // not honored and a conflicting xsi:type throws.
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_timeout(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"callForBackup" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    // The cast to Task is needed because each reader returns its own concrete type
                    // while the list holds the base type.
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_callForBackup(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"all" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    // A nested all is read recursively and becomes a single Task in this list,
                    // with its own children held inside it.
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_all(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"goTo" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_goTo(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"use" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_use(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"select" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_select(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"isPlayerInAggroRadius" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_isPlayerInAggroRadius(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"isPlayerInRoom" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_isPlayerInRoom(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"any" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    // A nested any recurses into this same method, one call per nesting level.
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_any(false, true));
                    whileIterations0++;
                }
                else {
                    // Unrecognized child names, such as tree or Level, are reported and skipped,
                    // leaving the list unchanged.
                    UnknownNode((object)result);
                }
            }
            else {
                // Text between child tasks is not data for a Selector and is likewise passed to
                // UnknownNode.
                UnknownNode((object)result);
            }
            Reader.MoveToContent();
        }
        // Guarantees a non-null children list after the loop as well, matching the empty-element
        // path.
        if ((object)(result.@children) == null) result.@children = new System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>();
        ReadEndElement();
        return result;
    }

    /// <summary>
    /// Reads an all element into a Sequence with the same accepted children and rules as the any
    /// reader; the two differ only in the object created and the xsi:type name checked, so a change
    /// to the accepted child elements belongs in both.
    /// </summary>
    public global::MelroLor.BehaviorTree.Sequence ReadObject_all(bool isNullable, bool checkType) {
        global::MelroLor.BehaviorTree.Sequence result = null;
        if (isNullable && ReadNull()) return null;
        if (checkType) {
        System.Xml.XmlQualifiedName t = GetXsiType();
        if (t != null) {
        if (t.Name != "all" || t.Namespace != @"") throw CreateUnknownTypeException(t);
        }
        }
        result = (global::MelroLor.BehaviorTree.Sequence)Activator.CreateInstance(typeof(global::MelroLor.BehaviorTree.Sequence), true);
        Reader.MoveToElement();
        while (Reader.MoveToNextAttribute()) {
            if (IsXmlnsAttribute(Reader.Name)) {
                continue;
            }
            UnknownNode((object)result);
        }
        Reader.MoveToElement();
        Reader.MoveToElement();
        if (Reader.IsEmptyElement) {
            Reader.Skip();
            // An empty <all/> returns a Sequence whose children list exists but has no entries.
            if ((object)(result.@children) == null) result.@children = new System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>();
            return result;
        }
        Reader.ReadStartElement();
        Reader.MoveToContent();
        bool gotBehavior0 = false;
        // Reuses a constructor-provided children list, creating and attaching one only when it is
        // null.
        System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task> a_500_2 = result.@children;
        if ((object)(a_500_2) == null) {
            a_500_2 = new System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>();
            result.@children = a_500_2;
        }
        int whileIterations0 = 0;
        while (Reader.NodeType != XmlNodeType.EndElement) {
            if (Reader.NodeType == XmlNodeType.Element) {
                if (Reader.LocalName == @"timeout" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_timeout(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"callForBackup" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_callForBackup(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"all" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    // An all nested inside all recurses into this same method.
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_all(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"goTo" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_goTo(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"use" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_use(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"select" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_select(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"isPlayerInAggroRadius" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_isPlayerInAggroRadius(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"isPlayerInRoom" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_isPlayerInRoom(false, true));
                    whileIterations0++;
                }
                else
                if (Reader.LocalName == @"any" && Reader.NamespaceURI == @"" && !gotBehavior0) {
                    if ((object)(a_500_2) == null) a_500_2 = (System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>)Activator.CreateInstance(typeof(System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>), true);
                    a_500_2.Add((global::MelroLor.BehaviorTree.Task)ReadObject_any(false, true));
                    whileIterations0++;
                }
                else {
                    // Unrecognized child elements go to UnknownNode and are not added to the list.
                    UnknownNode((object)result);
                }
            }
            else {
                UnknownNode((object)result);
            }
            Reader.MoveToContent();
        }
        // Ensures a non-null children list on the non-empty path too.
        if ((object)(result.@children) == null) result.@children = new System.Collections.Generic.List<global::MelroLor.BehaviorTree.Task>();
        ReadEndElement();
        return result;
    }

    /// <summary>
    /// Reads a Task declared only by its base type by dispatching on xsi:type to the concrete
    /// reader, passing isNullable and checkType through unchanged. The subclass is chosen from
    /// xsi:type here, not from the element name.
    /// </summary>
    public global::MelroLor.BehaviorTree.Task ReadObject_Task(bool isNullable, bool checkType) {
        global::MelroLor.BehaviorTree.Task result = null;
        if (isNullable && ReadNull()) return null;
        if (checkType) {
        System.Xml.XmlQualifiedName t = GetXsiType();
        if (t != null) {
        // Each check needs the empty namespace as well as the name; xsi:type="all", for example,
        // continues in ReadObject_all, which repeats the type check and reads the element.
        if (t.Name == "callForBackup" && t.Namespace == @"") return ReadObject_callForBackup(isNullable, checkType);
        if (t.Name == "isPlayerInAggroRadius" && t.Namespace == @"") return ReadObject_isPlayerInAggroRadius(isNullable, checkType);
        if (t.Name == "timeout" && t.Namespace == @"") return ReadObject_timeout(isNullable, checkType);
        if (t.Name == "goTo" && t.Namespace == @"") return ReadObject_goTo(isNullable, checkType);
        if (t.Name == "isPlayerInRoom" && t.Namespace == @"") return ReadObject_isPlayerInRoom(isNullable, checkType);
        if (t.Name == "select" && t.Namespace == @"") return ReadObject_select(isNullable, checkType);
        if (t.Name == "use" && t.Namespace == @"") return ReadObject_use(isNullable, checkType);
        // CompositeTask has its own reader, ReadObject_CompositeTask, chosen when xsi:type names
        // it.
        if (t.Name == "CompositeTask" && t.Namespace == @"") return ReadObject_CompositeTask(isNullable, checkType);
        if (t.Name == "any" && t.Namespace == @"") return ReadObject_any(isNullable, checkType);
        if (t.Name == "all" && t.Namespace == @"") return ReadObject_all(isNullable, checkType);
        // An xsi:type that matches none of the listed names and is not Task throws; Task itself
        // falls through.
        if (t.Name != "Task" || t.Namespace != @"") throw CreateUnknownTypeException(t);
        }
        }
        // When xsi:type is absent or equals Task, or checkType is false, no branch creates an
        // object and null is returned with the element left unread.
        return result;
    }

    /// <summary>
    /// Reads a BotLevels element into a BotsList by appending one entry per Level child; isNullable
    /// and checkType are not consulted, and the list is created up front so even an empty
    /// &lt;BotLevels/&gt; yields an empty list rather than null.
    /// </summary>
    public global::MelroLor.BotsList ReadObject_BotLevels(bool isNullable, bool checkType) {
        global::MelroLor.BotsList result = null;
        result = new global::MelroLor.BotsList();
        // For <BotLevels/> Skip consumes the whole element and the empty list is returned, since
        // there is no end tag for ReadEndElement to match.
        if (Reader.IsEmptyElement) { Reader.Skip(); }
        else {
            int whileIterations1 = 0;
            Reader.ReadStartElement();
            Reader.MoveToContent();
            while (Reader.NodeType != XmlNodeType.EndElement) {
                if (Reader.NodeType == XmlNodeType.Element) {
                    // Only Level elements in the empty namespace are collected; other nodes are
                    // skipped through UnknownNode with no owner object.
                    if (Reader.LocalName == @"Level" && Reader.NamespaceURI == @"") {
                        if ((object)(result) == null) throw CreateReadOnlyCollectionException("MelroLor.BotsList");
                        // Level is read with isNullable true, so a Level marked xsi:nil adds a
                        // null entry; entries keep document order.
                        result.Add(ReadObject_Level(true, true));
                        whileIterations1++;
                    }
                    else
                        UnknownNode(null);
                }
                else
                    UnknownNode(null);
                Reader.MoveToContent();
            }
            // Consumes the BotLevels end tag so the caller continues after the list.
            ReadEndElement();
        }
        return result;
    }

    /// <summary>
    /// Reads a Level element into BotLevel, whose only XML data is the DungeonId attribute; without
    /// it DungeonId keeps its constructor value.
    /// </summary>
    public global::MelroLor.BotLevel ReadObject_Level(bool isNullable, bool checkType) {
        global::MelroLor.BotLevel result = null;
        if (isNullable && ReadNull()) return null;
        if (checkType) {
        System.Xml.XmlQualifiedName t = GetXsiType();
        if (t != null) {
        if (t.Name != "Level" || t.Namespace != @"") throw CreateUnknownTypeException(t);
        }
        }
        result = (global::MelroLor.BotLevel)Activator.CreateInstance(typeof(global::MelroLor.BotLevel), true);
        Reader.MoveToElement();
        while (Reader.MoveToNextAttribute()) {
            if (Reader.LocalName == @"DungeonId" && Reader.NamespaceURI == @"") {
                // Parsed with the invariant culture, so "12" gives 12; text like "12.0" or "abc"
                // throws FormatException and a value outside the int range throws
                // OverflowException.
                result.@DungeonId = ((int)(System.Int32.Parse(Reader.Value, System.Globalization.CultureInfo.InvariantCulture)));
                continue;
            }
            if (IsXmlnsAttribute(Reader.Name)) {
                continue;
            }
            UnknownNode((object)result);
        }
        Reader.MoveToElement();
        Reader.MoveToElement();
        if (Reader.IsEmptyElement) {
            Reader.Skip();
            return result;
        }
        Reader.ReadStartElement();
        Reader.MoveToContent();
        while (Reader.NodeType != XmlNodeType.EndElement) {
            if (Reader.NodeType == XmlNodeType.Element) {
                UnknownNode((object)result);
            }
            else {
                UnknownNode((object)result);
            }
            Reader.MoveToContent();
        }
        ReadEndElement();
        return result;
    }

    /// <summary>
    /// Reads a ConvertationTable element by handing it to the type's own IXmlSerializable
    /// implementation through ReadSerializable, so the table's XML layout is defined by that type's
    /// ReadXml rather than here.
    /// </summary>
    public global::MelroLor.ConvertationTable ReadObject_ConvertationTable(bool isNullable, bool checkType) {
        // MoveToContent skips whitespace and similar nodes so the name test sees the next element
        // or end tag.
        Reader.MoveToContent();
        if (Reader.NodeType == XmlNodeType.Element) {
            if (Reader.LocalName == @"ConvertationTable" && Reader.NamespaceURI == @"") {
                // The instance is created, possibly through a non-public constructor, and filled
                // by its ReadXml, which is responsible for moving past the element.
                return ((global::MelroLor.ConvertationTable)ReadSerializable((IXmlSerializable)Activator.CreateInstance(typeof(global::MelroLor.ConvertationTable), true)));
            }
            else {
                // A different element name here throws instead of being skipped, unlike the list
                // readers, which pass unknown children to UnknownNode.
                throw CreateUnknownNodeException();
            }
        }
        else {
            // A non-element node, such as an end tag, is passed to UnknownNode and null is
            // returned.
            UnknownNode(null);
        }
        return null;
    }

    /// <summary>
    /// Reads a RewardLevels element into a DailyRewardsList the same way BotLevels fills BotsList,
    /// but each Level child goes through ReadObject_Level2, so the element name Level maps to a
    /// different reader depending on the parent list.
    /// </summary>
    public global::MelroLor.DailyRewardsList ReadObject_RewardLevels(bool isNullable, bool checkType) {
        global::MelroLor.DailyRewardsList result = null;
        result = new global::MelroLor.DailyRewardsList();
        if (Reader.IsEmptyElement) { Reader.Skip(); }
        else {
            int whileIterations2 = 0;
            Reader.ReadStartElement();
            Reader.MoveToContent();
            while (Reader.NodeType != XmlNodeType.EndElement) {
                if (Reader.NodeType == XmlNodeType.Element) {
                    if (Reader.LocalName == @"Level" && Reader.NamespaceURI == @"") {
                        if ((object)(result) == null) throw CreateReadOnlyCollectionException("MelroLor.DailyRewardsList");
                        // isNullable true again, so an xsi:nil Level adds a null entry; entries
                        // keep document order.
                        result.Add(ReadObject_Level2(true, true));
                        whileIterations2++;
                    }
                    else
                        UnknownNode(null);
                }
                else
                    UnknownNode(null);
                Reader.MoveToContent();
            }
            // Consumes the RewardLevels end tag; the empty-element path relies on Skip instead.
            ReadEndElement();
        }
        return result;
    }
}
}
