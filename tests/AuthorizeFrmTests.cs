/*
 * Runs the whole program through its entry point for each xUnit test. A WinForms timer waits for
 * the AuthorizeFrm window, runs the test's checks on it, then closes it so the entry point
 * returns. A second timer answers each modal dialog from a queue of answers and records the text
 * of each message box. Tests run one at a time because they share the program's static state, the
 * license folder under the user's application data and files placed in the program's folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Activatar;
using exnAuthorizeApp;
using ILStandardLIB;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AuthorizeFrmTests
{
    static readonly string appFolder = AppDomain.CurrentDomain.BaseDirectory;
    /// <summary>
    /// The same folder ilStandardLIB.AppDataFolder gives, since StartOpensTheWindowOnLine checks
    /// that ApplicationName is "QTOBooster"; license files are moved to and deleted from here.
    /// </summary>
    static readonly string appData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QTOBooster");

    /// <summary>
    /// xUnit builds a new instance per test, so every test starts with no .lic file in the license
    /// folder.
    /// </summary>
    public AuthorizeFrmTests()
    {
        if (Directory.Exists(appData))
            foreach (string licFile in Directory.GetFiles(appData, "*.lic"))
                File.Delete(licFile);
    }

    /// <summary>
    /// Starts the program through its entry point and runs job on its window once it is shown.
    /// Each dialog shown meanwhile is answered with the next answer: a path for the file picker,
    /// else the button to press. Returns the texts of the message boxes.
    /// </summary>
    static List<string> RunProgram(Action<AuthorizeFrm> job, params string[] answers)
    {
        var texts = new List<string>();
        var queue = new Queue<string>(answers);
        Exception failure = null;
        // A Windows Forms timer ticks on the UI thread even while a modal dialog runs its own
        // loop, so it can find and close that dialog.
        var answering = new Timer { Interval = 50 };
        answering.Tick += (s, e) =>
        {
            // The last open modal form is the innermost dialog.
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (dialog == null)
                return;
            // When the answers run out, "unexpected dialog" matches no button, so the first button
            // is pressed and the program does not hang.
            string answer = queue.Count > 0 ? queue.Dequeue() : "unexpected dialog";
            // A dialog with an editable drop-down combo box is taken as the file picker: the
            // answer becomes its file name and "Open" is pressed.
            ComboBox fileName = dialog.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            if (fileName != null)
            {
                fileName.Text = answer;
                answer = "Open";
            }
            else
                texts.Add((string)dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog));
            (dialog.Controls.OfType<Button>().FirstOrDefault(b => b.Text == answer) ?? dialog.Controls.OfType<Button>().First()).PerformClick();
        };
        // Waits for the program's window, then stops itself so the job runs only once.
        var starting = new Timer { Interval = 50 };
        starting.Tick += (s, e) =>
        {
            AuthorizeFrm form = Application.OpenForms.OfType<AuthorizeFrm>().FirstOrDefault();
            if (form == null)
                return;
            starting.Stop();
            // An exception thrown inside Tick would escape into the message loop, so it is kept
            // and rethrown after the entry point returns.
            try { job(form); }
            catch (Exception ex) { failure = ex; }
            // The job may already have closed the window, as OkEndsTheProgram does.
            if (!form.IsDisposed)
                form.Close();
        };
        answering.Start();
        starting.Start();
        // Blocks until the program's Main returns, which is after its window closes.
        typeof(AuthorizeFrm).Assembly.EntryPoint.Invoke(null, null);
        answering.Dispose();
        starting.Dispose();
        if (failure != null)
            throw failure;
        // Every answer was used, so no expected dialog went missing.
        Assert.Empty(queue);
        return texts;
    }

    static Control Find(AuthorizeFrm form, string name)
    {
        // Finds only the window's direct children, by control name.
        return form.Controls[name];
    }

    static void Click(AuthorizeFrm form, string name)
    {
        ((Button)Find(form, name)).PerformClick();
    }

    static RadioButton Mode(AuthorizeFrm form, int index)
    {
        // The radio group's buttons in item order: 0 activates on line and 1 by license file.
        return (RadioButton)Find(form, "rgActivationMode").Controls[index];
    }

    static string LicFileToPick(string name)
    {
        // A fresh folder for each pick lets two picked files share a name, as in
        // ActivateByFileShowsTheErrorWhenTheFileIsAlreadyThere.
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, name), "license");
        return Path.Combine(folder, name);
    }

    [Fact]
    public void StartOpensTheWindowOnLine()
    {
        RunProgram(form =>
        {
            Assert.Equal("QTOBooster", ilStandardLIB.ApplicationName);
            Assert.True(Mode(form, 0).Checked);
            Assert.True(Find(form, "teSerialNo").Enabled);
            Assert.Equal("", Find(form, "teSerialNo").Text);
            Assert.False(Find(form, "sbSelectLicFile").Enabled);
            Assert.False(Find(form, "teLicFile").Enabled);
            Assert.False(Find(form, "sbTest").Visible);
        });
    }

    [Fact]
    public void StartStopsWhenBothProductsAreThere()
    {
        // With Extraxion.exe beside the program, startup shows an error and never opens the
        // window, so the job never runs and "OK" closes the box.
        string second = Path.Combine(appFolder, "Extraxion.exe");
        File.WriteAllText(second, "");
        try
        {
            bool opened = false;
            List<string> texts = RunProgram(form => opened = true, "OK");
            Assert.False(opened);
            Assert.Equal(new[] { "Application name cannot be determined" }, texts);
        }
        finally
        {
            File.Delete(second);
        }
    }

    [Fact]
    public void ActivateOnLineShowsTheServersRefusal()
    {
        List<string> texts = RunProgram(form =>
        {
            // The stub license server refuses every activation, so the text of the
            // ActivationRefused resource is shown.
            Find(form, "teSerialNo").Text = "  ABC-123  ";
            Click(form, "sbActivate");
        }, "OK");
        Assert.Equal(new[] { ilStandardLIB.RsrcMngr.GetStrRsrc("ActivationRefused") }, texts);
    }

    [Fact]
    public void ActivateByFileMovesThePickedFileAndShowsTheLicenseRefusal()
    {
        string picked = LicFileToPick("by-file.lic");
        List<string> texts = RunProgram(form =>
        {
            Mode(form, 1).PerformClick();
            Assert.False(Find(form, "lblSerialNo").Enabled);
            Assert.False(Find(form, "teSerialNo").Enabled);
            Assert.True(Find(form, "sbSelectLicFile").Enabled);
            Assert.True(Find(form, "teLicFile").Enabled);
            Assert.False(Find(form, "sbActivate").Enabled);
            Click(form, "sbSelectLicFile");
            Assert.Equal(picked, Find(form, "teLicFile").Text);
            Assert.True(Find(form, "sbActivate").Enabled);
            Click(form, "sbActivate");
            Mode(form, 0).PerformClick();
            Assert.True(Find(form, "teSerialNo").Enabled);
        }, picked, "OK");
        // Activating by file moves the picked file into the license folder, and the stub's
        // LoadLicense throws, so its "cannot be verified" message is shown.
        Assert.False(File.Exists(picked));
        Assert.True(File.Exists(Path.Combine(appData, "by-file.lic")));
        Assert.Contains("cannot be verified", texts.Single());
    }

    [Fact]
    public void ActivateByFileShowsTheErrorWhenTheFileIsAlreadyThere()
    {
        // Both files are named same.lic: the first activation moves it into the license folder, so
        // the second finds it already there, shows a message containing "exists" and leaves its
        // file in place.
        string first = LicFileToPick("same.lic"), second = LicFileToPick("same.lic");
        List<string> texts = RunProgram(form =>
        {
            Mode(form, 1).PerformClick();
            Click(form, "sbSelectLicFile");
            Click(form, "sbActivate");
            Click(form, "sbSelectLicFile");
            Click(form, "sbActivate");
            Assert.True(form.Visible);
        }, first, "OK", second, "OK");
        Assert.True(File.Exists(second));
        Assert.Equal(2, texts.Count);
        Assert.Contains("exists", texts[1]);
    }

    [Fact]
    public void DeactivateAsksAndRemovesTheLicenseFilesOnlyOnYes()
    {
        Directory.CreateDirectory(appData);
        string licFile = Path.Combine(appData, "active.lic");
        File.WriteAllText(licFile, "license");
        bool keptOnNo = false;
        // The first confirmation is answered "No" and must keep the file; the second is answered
        // "Yes" and removes it.
        List<string> texts = RunProgram(form =>
        {
            Click(form, "sbDeactivate");
            keptOnNo = File.Exists(licFile);
            Click(form, "sbDeactivate");
        }, "No", "Yes");
        Assert.True(keptOnNo);
        Assert.False(File.Exists(licFile));
        Assert.Equal(new[] { ilStandardLIB.RsrcMngr.GetStrRsrc("DeactivateLicense"), ilStandardLIB.RsrcMngr.GetStrRsrc("DeactivateLicense") }, texts);
    }

    [Fact]
    public void CopyMachineKeyPutsItOnTheClipboard()
    {
        string copied = null;
        List<string> texts = RunProgram(form =>
        {
            Click(form, "sbCopyMachineKey");
            copied = Clipboard.GetText();
        }, "OK");
        Assert.Equal(new ProductLicenseManager().MachineId, copied);
        Assert.Equal(new[] { ilStandardLIB.RsrcMngr.GetStrRsrc("MachineKeyToClipboard") }, texts);
    }

    [Fact]
    public void InformationWritesInfoTxtWithVersionOnlyFromTheProgramsFolder()
    {
        // Gives the program's folder a QTOBooster.exe and an unins000.dat, which Info reads for
        // its version and installation date lines.
        File.Copy(Path.Combine(appFolder, "QtoBooster.exe"), Path.Combine(appFolder, "QTOBooster.exe"), true);
        File.WriteAllText(Path.Combine(appFolder, "unins000.dat"), "");
        string infoPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Syberel", "QTOBooster", "Info.txt");
        string[] inFolder = null, elsewhere = null;
        string workingDirectory = Environment.CurrentDirectory;
        RunProgram(form =>
        {
            Environment.CurrentDirectory = appFolder;
            Click(form, "sbInfo");
            inFolder = File.ReadAllLines(infoPath);
            // Run from another working directory, Info.txt lacks the version and installation date
            // lines, and every other line stays the same.
            Environment.CurrentDirectory = Path.GetTempPath();
            Click(form, "sbInfo");
            elsewhere = File.ReadAllLines(infoPath);
        });
        // Restores the working directory the job changed.
        Environment.CurrentDirectory = workingDirectory;
        Assert.Contains($"Machine name : {Environment.MachineName}", inFolder);
        Assert.Contains($"Machine key : {new ProductLicenseManager().MachineId}", inFolder);
        Assert.Contains("QTOBooster version : 3.2.1.0", inFolder);
        Assert.Contains(inFolder, line => line.StartsWith("Installation date : "));
        // No license was loaded, so no serial number line is written.
        Assert.DoesNotContain(inFolder, line => line.StartsWith("Serial number"));
        Assert.Equal(inFolder.Where(line => !line.Contains(" version : ") && !line.StartsWith("Installation date")), elsewhere);
    }

    [Fact]
    public void OkEndsTheProgram()
    {
        RunProgram(form =>
        {
            Click(form, "sbOk");
            // OK closes every window at once.
            Assert.Empty(Application.OpenForms);
        });
    }
}
