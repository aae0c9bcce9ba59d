// Stand-in for Panuon.WPF.UI: the XAML namespace the real library maps (xmlns:pu="https://opensource.panuon.com/wpf-ui").
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://opensource.panuon.com/wpf-ui", "Panuon.WPF.UI")]
[assembly: XmlnsPrefix("https://opensource.panuon.com/wpf-ui", "pu")]
