/*
 * Defines two nested data classes for administrative-division entries. XiaQuAndName carries one
 * division's name, code, identifiers, flag strings and suffix settings. XiaQuList holds only a
 * name for a dropdown entry. The outer class has no members of its own, so it only groups them;
 * other code names them as XiaQuNameDicModel.XiaQuAndName and XiaQuNameDicModel.XiaQuList. None of
 * the members validates its input or raises change notification.
 */
using RenmeTra.Bizlogic.Core.Entities;
using System.Collections.Generic;

namespace RenmeTra.SmartFormatting.Core.Models
{
    //行政区划模型
    public class XiaQuNameDicModel
    {
        /// <summary>
        /// 行政区划的模型属性
        /// </summary>
        public class XiaQuAndName
        {
            private string name;
            private string code;
            private string guid;
            private string no;
            private string applicationGuid;
            /// <summary>
            /// Both flags are stored as strings, not booleans, so callers must compare the text
            /// themselves. A null value is possible because nothing sets a default.
            /// </summary>
            private string isneededvip;
            private string isneededbeta;
            private string tbSuffix;
            /// <summary>
            /// These are single strings kept beside the suffix list. No code here keeps them
            /// consistent with that list.
            /// </summary>
            private string excludeSuffix;

            public string Name
            {
                get
                {
                    return this.name;
                }
                set
                {
                    name = value;
                }
            }

            public string Code
            {
                get
                {
                    return this.code;
                }
                set
                {
                    code = value;
                }
            }
            public string Guid
            {
                get
                {
                    return this.guid;
                }
                set
                {
                    guid = value;
                }
            }

            public string No
            {
                get
                {
                    return this.no;
                }
                set
                {
                    no = value;
                }
            }
            /// <summary>
            /// Exposes the applicationGuid field under the name appGuid.
            /// </summary>
            public string appGuid
            {
                get
                {
                    return this.applicationGuid;
                }
                set
                {
                    applicationGuid = value;
                }
            }

            public string Isneededvip
            {
                get
                {
                    return this.isneededvip;
                }
                set
                {
                    isneededvip = value;
                }
            }

            public string Isneededbeta
            {
                get
                {
                    return this.isneededbeta;
                }
                set
                {
                    isneededbeta = value;
                }
            }

            /// <summary>
            /// Unlike the other members, this is a public field, not a property. Nothing here
            /// initializes it, so it is null until a caller assigns a list.
            /// </summary>
            public List<suffix> suffix;

            public string tbsuffix
            {
                get
                {
                    return this.tbSuffix;
                }
                set
                {
                    tbSuffix = value;
                }
            }

            public string excludesuffix
            {
                get
                {
                    return this.excludeSuffix;
                }
                set
                {
                    excludeSuffix = value;
                }
            }
        }
        /// <summary>
        /// 行政区划的下拉的属性
        /// </summary>
        public class XiaQuList
        {
            /// <summary>
            /// The dropdown entry keeps only the name, with none of the code or identifiers in
            /// XiaQuAndName, so a chosen entry must be matched back by name.
            /// </summary>
            private string name;
            public string Name
            {
                get
                {
                    return this.name;
                }
                set
                {
                    name = value;
                }
            }
        }
    }
}
