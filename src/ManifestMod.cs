/*
 * Reads and edits an Android manifest held as an XmlDocument, through extension methods on XmlNode
 * and XmlElement. Every lookup walks only the direct children of the given node. Attributes are
 * read and written in the namespace bound to the "android" prefix at that node. The Set methods
 * write only when the text differs and return whether they changed anything.
 */
using System;
using System.Xml;

public static class ManifestMod
{
    /// <summary>
    /// Returns the first direct child whose Name matches exactly, prefix included and
    /// case-sensitive, or null; grandchildren are not searched.
    /// </summary>
    public static XmlNode FindChildNode(this XmlNode parent, string name)
    {
        XmlNode curr = parent.FirstChild;

        while (curr != null)
        {
            if (curr.Name.Equals(name))
            {
                return curr;
            }
            curr = curr.NextSibling;
        }

        return null;
    }

    public static bool SetAttribute(this XmlNode parent, string name, object value)
    {
        return SetAttribute((XmlElement)parent, name, value);
    }

    public static bool SetAttribute(this XmlElement element, string name, object value)
    {
        string ns = element.GetNamespaceOfPrefix("android");
        // The comparison uses value.ToString(), so 5 and "5" count as equal; a null value throws.
        if (element.GetAttribute(name, ns) != value.ToString())
        {
            element.SetAttribute(name, ns, value.ToString());
            return true;
        }
        return false;
    }

    public static XmlElement FindElementWithAndroidName(this XmlNode parent, string name, string value)
    {
        string ns = parent.GetNamespaceOfPrefix("android");
        XmlNode curr = parent.FirstChild;

        while (curr != null)
        {
            XmlElement element = curr as XmlElement;
            if (element != null && element.Name.Equals(name) && element.GetAttribute("name", ns) == value)
            {
                return element;
            }
            curr = curr.NextSibling;
        }

        return null;
    }

    public static XmlElement FindMetaDataWithAndroidName(this XmlNode parent, string name, bool autoCreate = true)
    {
        string ns = parent.GetNamespaceOfPrefix("android");

        XmlElement element = parent.FindElementWithAndroidName("meta-data", name);

        // A missing entry is appended after the existing children and carries only android:name; a
        // node with no OwnerDocument, such as an XmlDocument itself, gets nothing created.
        if (element == null && autoCreate && parent.OwnerDocument != null)
        {
            element = parent.OwnerDocument.CreateElement("meta-data");
            element.SetAttribute("name", ns, name);

            parent.AppendChild(element);
        }

        return element;
    }

    public static bool SetMetaData(this XmlNode parent, string name, object value)
    {
        string ns = parent.GetNamespaceOfPrefix("android");
        XmlElement element = parent.FindMetaDataWithAndroidName(name);

        // An entry created just above has no value attribute yet, so setting an empty string
        // returns false even though a node was added.
        if (element != null && element.GetAttribute("value", ns) != value.ToString())
        {
            element.SetAttribute("value", ns, value.ToString());
            return true;
        }

        return false;
    }

    public static string GetMetaData(this XmlNode parent, string name)
    {
        string ns = parent.GetNamespaceOfPrefix("android");
        // autoCreate is false, so reading never adds nodes; a missing entry and an empty value
        // both give string.Empty.
        XmlElement element = parent.FindMetaDataWithAndroidName(name, false);

        if (element != null)
        {
            return element.GetAttribute("value", ns);
        }

        return string.Empty;
    }
}
