/*
 * Builds a three-level model of check items from XML. Each element in the given node list becomes
 * a BSCheckTitle, its element children become BSCheckItem entries, and their element children
 * become BSCheckItemChild entries. Each level passes its own Title or ItemName down as the parent
 * name of the level below. All attributes are read through getXmlAttribute, so a missing attribute
 * yields an empty string rather than null. GetNodeValue is a separate helper that reads the text
 * of a named child element instead of an attribute.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using RenmeTra.AccurateBid.Core.Models;
using System;

namespace RenmeTra.AccurateBid.Core.Services
{
    /// <summary>
    /// 清标检查方法
    /// </summary>
    public class CheckBSFunction
    {
        /// <summary>
        /// 获取检查项列表
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="WithChild"></param>
        /// <returns></returns>
        public static List<BSCheckTitle> GetCheckBSTitles(XmlNodeList nodes, bool WithChild)
        {
            List<BSCheckTitle> list = new List<BSCheckTitle>();
            foreach (XmlNode node in nodes)
            {
                // Text, whitespace and comment nodes between elements are skipped, so they never
                // produce empty titles.
                if (node.NodeType == XmlNodeType.Element)
                {

                    BSCheckTitle cheackTitle = new BSCheckTitle();
                    cheackTitle.Title = getXmlAttribute(node, "Title");
                    // CheckMsg starts out with the same Title attribute value as Title.
                    cheackTitle.CheckMsg = getXmlAttribute(node, "Title");
                    cheackTitle.Tag = getXmlAttribute(node, "Tag");
                    cheackTitle.Icon = getXmlAttribute(node, "Icon");
                    // When WithChild is false, only the title attributes are read and
                    // CheckItemList is not assigned here.
                    if (WithChild)
                    {
                        // The title text becomes ParentTitle on every item, so a title "A" yields
                        // items whose ParentTitle is "A".
                        ObservableCollection<BSCheckItem> childItems = GetCheckBSChildItems(cheackTitle.Title, node.ChildNodes);
                        cheackTitle.CheckItemList = childItems;
                    }
                    list.Add(cheackTitle);
                }
            }
            return list;
        }

        /// <summary>
        /// 获取检查项明细
        /// </summary>
        /// <param name="ParentItem"></param>
        /// <param name="nodes"></param>
        /// <returns></returns>
        public static ObservableCollection<BSCheckItem> GetCheckBSChildItems(string ParentItem, XmlNodeList nodes)
        {
            ObservableCollection<BSCheckItem> list = new ObservableCollection<BSCheckItem>();
            foreach (XmlNode node in nodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    BSCheckItem childItem = new BSCheckItem();
                    childItem.ParentTitle = ParentItem;
                    childItem.ItemName = getXmlAttribute(node, "ItemName");
                    childItem.ItemTag = getXmlAttribute(node, "Tag");
                    childItem.DefaultState = getXmlAttribute(node, "DefaultState");
                    childItem.RelateProcessMsg = getXmlAttribute(node, "RelateProcessMsg");
                    childItem.CheckTime = getXmlAttribute(node, "CheckTime");
                    childItem.Icon = getXmlAttribute(node, "Icon");
                    childItem.XMType = getXmlAttribute(node, "XMType");
                    // This descent always happens, independent of WithChild; an item with no
                    // element children gets an empty list, not null.
                    List<BSCheckItemChild> itemChildren = GetCheckBSChildItemDetails(childItem.ItemName, node.ChildNodes);
                    childItem.ItemChildList = itemChildren;
                    list.Add(childItem);
                }
            }
            return list;
        }

        /// <summary>
        /// 获取检查项明细
        /// </summary>
        /// <param name="ParentItem"></param>
        /// <param name="nodes"></param>
        /// <returns></returns>
        public static List<BSCheckItemChild> GetCheckBSChildItemDetails(string ParentItem, XmlNodeList nodes)
        {
            List<BSCheckItemChild> list = new List<BSCheckItemChild>();
            foreach (XmlNode node in nodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                    continue;
                BSCheckItemChild childItem = new BSCheckItemChild();
                childItem.ParentItemName = ParentItem;
                childItem.ItemName = getXmlAttribute(node, "ItemName");
                // ItemCode is taken from the "Tag" attribute, matching how ItemTag is filled one
                // level up.
                childItem.ItemCode = getXmlAttribute(node, "Tag");
                childItem.DefaultState = getXmlAttribute(node, "DefaultState");
                childItem.RelateProcessMsg = getXmlAttribute(node, "RelateProcessMsg");
                childItem.CheckTime = getXmlAttribute(node, "CheckTime");
                childItem.Icon = getXmlAttribute(node, "Icon");
                list.Add(childItem);
            }
            return list;
        }

        /// <summary>
        /// 根据xml节点获取对应属性
        /// </summary>
        /// <param name="node"></param>
        /// <param name="NodeName"></param>
        /// <returns></returns>
        public static string GetNodeValue(XmlNode node, string NodeName)
        {
            // A null node yields an empty string instead of throwing.
            if (node == null)
                return "";
            foreach (XmlNode var in node.ChildNodes)
            {
                // Both names are lowercased, so "title" matches a child <Title>. Only direct
                // children are searched, and the first match wins.
                if (var.Name.ToLower().Equals(NodeName.ToLower()))
                {
                    // InnerText joins the text of all descendants of the matched child.
                    return var.InnerText;
                }
            }
            // No match returns the same empty string as a null node, so callers cannot tell the
            // two cases apart.
            return "";
        }


        /// <summary>
        /// 根据名称获取xml节点属性
        /// </summary>
        /// <param name="xn"></param>
        /// <param name="attName"></param>
        /// <returns></returns>
        public static string getXmlAttribute(XmlNode xn, string attName)
        {
            // The attribute indexer returns null for a missing name; unlike GetNodeValue, this
            // lookup is case-sensitive.
            if (xn.Attributes[attName] == null)
            {
                return "";
            }
            else
            {
                // An attribute's InnerText is its value, so Tag="x" returns "x".
                return xn.Attributes[attName].InnerText;
            }
        }
    }
}
