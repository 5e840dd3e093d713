using System.Collections;
using System.Linq;
using System.Resources;
using Eltevo.Base;
using Xunit;

namespace Eltevo.Tests;

public class StartResourceTests
{
    // The start: App.xaml's StartupUri "Views/MainWindow.xaml" and the dialogs' pages load their
    // BAML from the assembly's root, so ElteVo.dll must store them at their path below src/.
    [Fact]
    public void WindowsAreStoredWhereTheirUrisLoadThem()
    {
        var assembly = typeof(LicenseValidator).Assembly;
        using var stream = assembly.GetManifestResourceStream("ElteVo.g.resources");
        Assert.NotNull(stream);
        using var reader = new ResourceReader(stream);
        var keys = reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToList();

        foreach (var page in new[] { "mainwindow", "aboutwindow", "preferencesdlg", "updatedlg", "validationdlg", "custommessagebox" })
            Assert.Contains("views/" + page + ".baml", keys);
    }
}
