/*
 * Checks the cloud key dialogs and the Krovak projection. The key test starts with no key file and
 * adds one key. It then tries to add a second key under the same name, which is refused with a
 * message while the dialog stays open, and adds it under a new name. The file then holds one line
 * per key, and the last key added becomes the current one.
 */
using System.IO;
using System.Windows.Forms;
using Tests.Shared;
using Xunit;

namespace GISRecorder2.Tests
{
    /// <summary>The classes that only 009 held, as GISRecorder2 builds them.</summary>
    public class Part009Tests
    {
        [Fact]
        public void AddsCloudKeysUnderUnusedNamesAndMakesTheLastTheCurrentOne()
        {
            string keyfile = global.RefDir() + "/CloudKeys.txt";
            // Starting without the file makes the two added keys the only lines checked later.
            File.Delete(keyfile);
            STORES.BITMAP = new ButtonBitmapStore("buttons", true);   // what the dialogs' host sets up
            string message = null;
            using (Form_CloudKeySelect select = new Form_CloudKeySelect())
            {
                select.Show();
                Ui.Answering(() => Ui.Call(select, "BI_AddNew_Click"),
                    Ui.Dialog<Form_CloudKey>(f =>
                    {
                        Ui.Find(f, "textBox_Name").Text = "survey";
                        Ui.Find(f, "textBox_Akey").Text = "AKEY";
                        Ui.Find(f, "textBox_Skey").Text = "SKEY";
                        Ui.Call(f, "BI_OK_Click");
                    }, null));
                Ui.Answering(() => Ui.Call(select, "BI_AddNew_Click"),
                    Ui.Dialog<Form_CloudKey>(f =>
                    {
                        Ui.Find(f, "textBox_Name").Text = "survey";
                        Ui.Call(f, "BI_OK_Click");   // refused, the dialog stays open
                        Ui.Find(f, "textBox_Name").Text = "survey-b";
                        Ui.Call(f, "BI_OK_Click");
                    }, null),
                    Ui.Message("OK", m => message = m));
                Ui.Call(select, "BI_OK_Click");
                Assert.Equal(DialogResult.OK, select.DialogResult);
            }
            Assert.Equal("This name already exists, please use a unique name", message);
            // Each line joins the name, access key and secret key with the markers shown; the
            // second key's keys are empty because only its name was typed.
            Assert.Equal(new[] { "survey@#1@AKEY@#2@SKEY@#3@", "survey-b@#1@@#2@@#3@" }, File.ReadAllLines(keyfile));
            Assert.Equal("survey-b", global.CloudKey.KeyName);
        }

        [Fact]
        public void KrovakProjectsPragueAndBack()
        {
            EarthCoordinate prague = new EarthCoordinate(50.0755, 14.4378, 0);
            // The projected metres are compared with precision 0, so each must round to the same
            // whole metre.
            coord c = krovak_projection.forward(prague, krovak_type.southing_and_westing);
            Assert.Equal(741907.2, c.x, 0);
            Assert.Equal(1044567.9, c.y, 0);
            EarthCoordinate back = krovak_projection.backward(c, krovak_type.southing_and_westing);
            // Back in degrees, seven decimal places is about a centimetre on the ground.
            Assert.Equal(50.0755, back.lat, 7);
            Assert.Equal(14.4378, back.lon, 7);
        }
    }
}
