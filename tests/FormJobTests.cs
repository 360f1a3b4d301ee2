/*
 * Exercises each tab of the SM2 tool form end to end by writing into its private controls,
 * clicking its buttons and reading back what the handlers wrote. Controls are reached by
 * reflection on the form's private instance fields, so the tests depend on those field names. Each
 * test generates a fresh key pair through the key tab first and feeds the hex strings into the
 * other tabs. Results are checked by round trips, by hex lengths and prefixes, and against direct
 * Sm2Util calls.
 */
using System;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Sm2Tool;
using Xunit;

namespace Sm2Tool.Tests
{
    /// <summary>
    /// One test a tab: fill the form's fields, click its buttons, read what the handlers write.
    /// </summary>
    public class FormJobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own form, which
        /// Dispose closes afterwards.
        /// </summary>
        private readonly Sm2ToolForm form = new Sm2ToolForm();

        public FormJobTests() { form.Show(); }

        public void Dispose() { form.Close(); form.Dispose(); }

        private T Get<T>(string field)
        {
            // A misspelt field name makes GetField return null, so the test fails with a
            // NullReferenceException rather than an assertion.
            return (T)typeof(Sm2ToolForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private string Text(string field) { return Get<Control>(field).Text; }

        private void Set(string field, string text) { Get<Control>(field).Text = text; }

        private void Select(string combo, int index) { Get<ComboBox>(combo).SelectedIndex = index; }

        // A button on a hidden tab page can't be clicked, so its tab is brought forward first.
        private void Click(string tab, string button)
        {
            Get<TabControl>("tabControl").SelectedTab = Get<TabPage>(tab);
            Get<Button>(button).PerformClick();
        }

        private void GenerateKeys(out string pri, out string pub)
        {
            // Both keys are read back as hex text, exactly as a user would copy them from the key
            // tab.
            Click("tabKeyGen", "btnGenerateKey");
            pri = Text("txtPriKey");
            pub = Text("txtPubKey");
        }

        [Fact]
        public void KeyTabGeneratesAWorkingPair()
        {
            string pri, pub;
            GenerateKeys(out pri, out pub);

            // A 32-byte private key is 64 hex characters, and a 65-byte uncompressed point is 130
            // hex characters with the 04 prefix.
            Assert.Equal(64, pri.Length);
            Assert.Equal(130, pub.Length);
            Assert.StartsWith("04", pub);
            byte[] msg = { 1, 2, 3 };
            // Checks the pair with the library directly, independent of the form's other tabs.
            Assert.Equal(msg, Sm2Util.Decrypt(Sm2Util.FromHex(pri), Sm2Util.Encrypt(Sm2Util.FromHex(pub), msg)));
        }

        [Fact]
        public void EncryptThenDecryptInEveryOrderAndC1Encoding()
        {
            string pri, pub;
            GenerateKeys(out pri, out pub);
            Set("txtEncPubKey", pub);
            Set("txtDecPriKey", pri);
            const string plain = "国密 SM2 加密测试";

            // Covers all four combinations of component order (index 0 or 1) and C1 encoding
            // (index 0 is uncompressed, 1 is compressed).
            for (int order = 0; order < 2; order++)
                for (int c1 = 0; c1 < 2; c1++)
                {
                    Select("cmbEncMode", order);
                    Select("cmbEncC1", c1);
                    Set("txtEncPlain", plain);
                    Click("tabEncDec", "btnEncrypt");
                    string cipher = Text("txtEncCipher");
                    // An uncompressed C1 starts with 04 and a compressed one starts with 02 or 03.
                    Assert.Contains(cipher.Substring(0, 2), c1 == 0 ? new[] { "04" } : new[] { "02", "03" });

                    // The plaintext box is cleared first, so the final check can only pass if the
                    // decrypt handler writes the text back.
                    Set("txtEncPlain", "");
                    Click("tabEncDec", "btnDecrypt");
                    Assert.Equal(plain, Text("txtEncPlain"));
                }
        }

        [Fact]
        public void SignThenVerifyWithDefaultAndCustomUserId()
        {
            string pri, pub;
            GenerateKeys(out pri, out pub);
            Set("txtSignPriKey", pri);
            Set("txtSignPubKey", pub);

            // The combo's first item serves as the default ID, and the second pass uses a custom
            // ID typed into the combo.
            string defaultId = (string)Get<ComboBox>("cmbUserId").Items[0];
            foreach (string userId in new[] { defaultId, "alice@example.com" })
            {
                Set("cmbUserId", userId);
                Set("txtSignMsg", "待签名的消息");
                Click("tabSign", "btnSign");
                Click("tabSign", "btnVerify");
                Assert.Equal("✓ 验签通过", Text("lblVerifyResult"));

                // Any change to the message must make the same signature fail.
                Set("txtSignMsg", "被改动的消息");
                Click("tabSign", "btnVerify");
                Assert.Equal("✗ 验签失败", Text("lblVerifyResult"));
            }

            // A signature made under one user ID does not verify under another.
            Set("txtSignMsg", "待签名的消息");
            Click("tabSign", "btnSign");
            Set("cmbUserId", defaultId);
            Click("tabSign", "btnVerify");
            Assert.Equal("✗ 验签失败", Text("lblVerifyResult"));
        }

        [Fact]
        public void DerSignatureToRawAndBack()
        {
            string pri, pub;
            GenerateKeys(out pri, out pub);
            // The library's signature is passed in as DER hex, which is what the conversion tab
            // reads.
            string der = Sm2Util.ToHex(Sm2Util.Sign(Sm2Util.FromHex(pri), Encoding.UTF8.GetBytes("msg")));

            Set("txtDerSig", der);
            Click("tabSigConv", "btnDerToPlain");
            // The raw form is r followed by s, 32 bytes each, giving 128 hex characters.
            Assert.Equal(128, Text("txtPlainSig").Length);

            // The field is cleared so the exact hex match below can only come from the reverse
            // conversion.
            Set("txtDerSig", "");
            Click("tabSigConv", "btnPlainToDer");
            Assert.Equal(der, Text("txtDerSig"));
        }

        [Fact]
        public void ConvertedCiphertextDecryptsWithTheTargetSettings()
        {
            string pri, pub;
            GenerateKeys(out pri, out pub);
            byte[] plain = Encoding.UTF8.GetBytes("密文格式互转");
            byte[] cipher = Sm2Util.Encrypt(Sm2Util.FromHex(pub), plain,
                Sm2Util.CipherMode.C1C3C2, Sm2Util.C1Format.Uncompressed);

            Set("txtSrcCipher", Sm2Util.ToHex(cipher));
            // The source settings match how the ciphertext was made: C1C3C2 with an uncompressed
            // C1.
            Select("cmbFromMode", 0);
            Select("cmbFromC1", 0);
            Select("cmbToMode", 1);
            Select("cmbToC1", 1);
            Click("tabCipherConv", "btnConvertCipher");

            byte[] converted = Sm2Util.FromHex(Text("txtDstCipher"));
            // Compressing C1 shrinks it from 65 to 33 bytes. Reordering does not change the
            // length, so the result is exactly 32 bytes shorter.
            Assert.Equal(cipher.Length - 32, converted.Length);
            Assert.Equal(plain, Sm2Util.Decrypt(Sm2Util.FromHex(pri), converted,
                Sm2Util.CipherMode.C1C2C3, Sm2Util.C1Format.Compressed));
        }

        [Fact]
        public void PublicKeyCompressAndDecompress()
        {
            string pri, pub;
            GenerateKeys(out pri, out pub);

            Set("txtSrcPubKey", pub);
            Click("tabPubKeyConv", "btnCompressPub");
            string compressed = Text("txtDstPubKey");
            // A compressed key is 33 bytes, which is 66 hex characters.
            Assert.Equal(66, compressed.Length);
            Assert.Contains(compressed.Substring(0, 2), new[] { "02", "03" });

            Set("txtSrcPubKey", compressed);
            Click("tabPubKeyConv", "btnDecompressPub");
            // Decompressing must give back the original 130-character key exactly.
            Assert.Equal(pub, Text("txtDstPubKey"));
        }
    }
}
