/*
 * Sends an XML-to-PDF conversion either to the base converter or, through reflection, to a method
 * on the supplied converter object. The option argument is always replaced by a resolved string
 * first, so the caller's value is ignored, and the extras array decides which path runs.
 */
namespace XmlPdfExport {
	using Alvorio.ZTB.QingBiao.Common;
	
	
	[AreaIdent("145", "", "DQSHENFU", "1", "", "")]
	internal class XmlPdfConverter : XmlToPdfConverterBase {
		
		public override void ConvertXML2PDF(object converter, System.Type converterType, string value1, string value2, string value3, string value4, string value5, string value6, string option, string[] extras = null) {
			option = StringResolver.GetString(14842);
			// With no extras, the base implementation receives the nine arguments, including the
			// replaced option.
			if ((extras == null)) {
				base.ConvertXML2PDF(converter, converterType, value1, value2, value3, value4, value5, value6, option);
				return;
			}
			else {
				// Only an exact ten-string overload matches here, and extras must then hold at
				// least one element, because only extras[0] is passed.
				System.Reflection.MethodInfo convertMethod = converterType.GetMethod(StringResolver.GetString(6892), new System.Type[] {
                            typeof(string),
                            typeof(string),
                            typeof(string),
                            typeof(string),
                            typeof(string),
                            typeof(string),
                            typeof(string),
                            typeof(string),
                            typeof(string),
                            typeof(string)});
				if ((convertMethod != null)) {
					convertMethod.Invoke(converter, new object[] {
                                StringResolver.GetString(6884),
                                value1,
                                value2,
                                value3,
                                value4,
                                value5,
                                value6,
                                option,
                                extras[0],
                                ""});
					return;
				}
				else {
					// Without that overload, the method is looked up by name alone and given just
					// five arguments, so value5, value6, option and extras are dropped.
					convertMethod = converterType.GetMethod(StringResolver.GetString(6892));
					convertMethod.Invoke(converter, new object[] {
                                StringResolver.GetString(6884),
                                value1,
                                value2,
                                value3,
                                value4});
				}
			}
		}
		
		public XmlPdfConverter() {
            // Startup initialisation runs when the converter is constructed, before any
            // conversion.
            Startup.StartupHelper.Initialize();
		}
	}
}
