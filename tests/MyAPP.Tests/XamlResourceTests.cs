/*
 * Checks that the window's resource references resolve: every DynamicResource key in
 * MainWindow.xaml must be defined in each of the four language dictionaries, every FindResource
 * key in MainWindow.xaml.cs must be defined in App.xaml, and every Source path must exist.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace MyAPP.Tests
{
    public class XamlResourceTests
    {
        private static readonly XNamespace xNs = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static string FindSourceFolder()
        {
            DirectoryInfo oFolder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test's base directory until a folder holds src\MainWindow.xaml.
            while (!File.Exists(Path.Combine(oFolder.FullName, "src", "MainWindow.xaml")))
            {
                oFolder = oFolder.Parent;
            }
            return Path.Combine(oFolder.FullName, "src");
        }

        private static string[] Keys(XDocument oDocument)
        {
            // Collects every x:Key value in the document, skipping elements without one.
            return oDocument.Root.Descendants().Select(oElement => (string)oElement.Attribute(xNs + "Key")).Where(szKey => szKey != null).ToArray();
        }

        [Fact]
        public void EveryKeyTheWindowAsksForIsDefinedWithItsImage()
        {
            string szSrc = FindSourceFolder();
            XDocument oMainWindow = XDocument.Load(Path.Combine(szSrc, "MainWindow.xaml"));
            // Only attribute values that are wholly one reference match, so "{DynamicResource
            // Title}" gives Title.
            string[] aszTextKeys = oMainWindow.Root.Descendants().Attributes()
                .Select(oAttribute => Regex.Match(oAttribute.Value, @"^\{DynamicResource (\w+)\}$"))
                .Where(oMatch => oMatch.Success).Select(oMatch => oMatch.Groups[1].Value).ToArray();
            Assert.NotEmpty(aszTextKeys);
            foreach (string szLanguage in new string[] { "en-US", "zh-CN", "ja-JP", "tr-TR" })
            {
                string[] aszDefined = Keys(XDocument.Load(Path.Combine(szSrc, "Language", szLanguage + ".xaml")));
                Assert.Empty(aszTextKeys.Except(aszDefined));
            }

            XDocument oApp = XDocument.Load(Path.Combine(szSrc, "App.xaml"));
            // The keys are taken from FindResource("...") string literals in the code-behind text;
            // exactly 10 distinct ones are expected.
            string[] aszImageKeys = Regex.Matches(File.ReadAllText(Path.Combine(szSrc, "MainWindow.xaml.cs")), @"FindResource\(""(\w+)""\)")
                .Cast<Match>().Select(oMatch => oMatch.Groups[1].Value).ToArray();
            Assert.Equal(10, aszImageKeys.Distinct().Count());
            Assert.Empty(aszImageKeys.Except(Keys(oApp)));

            // Source values are checked as paths relative to src, in both App.xaml and
            // MainWindow.xaml.
            foreach (XAttribute oSource in oApp.Root.Descendants().Concat(oMainWindow.Root.Descendants()).Attributes("Source"))
            {
                Assert.True(File.Exists(Path.Combine(szSrc, oSource.Value)), oSource.Value);
            }
        }
    }
}
