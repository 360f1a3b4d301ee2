/*
 * A WinForms window that wraps Sm2Util for six SM2 tasks: key generation, encryption and
 * decryption, signing and verification, DER/raw signature conversion, ciphertext layout
 * conversion, and public-key compression. Each click handler follows the same path: read the
 * control text, trim hex fields, reject empty input with an ArgumentException, decode hex with
 * Sm2Util.FromHex and message text as UTF-8, call one Sm2Util method, then write the result back
 * as hex and update the status bar. Every handler catches its own exceptions and passes them to
 * ShowError, so a bad input never escapes the form. Combo selections become enums by index through
 * GetCipherMode and GetC1Format, so the item order set in InitializeComponent must stay in step
 * with those two mappings. Handlers read only the controls on their own tab; the status label is
 * the one control they all write.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Sm2Tool
{
    /// <summary>
    /// SM2 国密工具主窗口 (WinForms)
    /// </summary>
    public class Sm2ToolForm : Form
    {
        /* ====== 控件声明 ====== */
        private TabControl     tabControl;
        /// <summary>
        /// InitializeComponent adds these pages to tabControl in this order and gives them TabIndex
        /// 0 through 5.
        /// </summary>
        private TabPage        tabKeyGen;
        private TabPage        tabEncDec;
        private TabPage        tabSign;
        private TabPage        tabSigConv;
        private TabPage        tabCipherConv;
        private TabPage        tabPubKeyConv;
        private StatusStrip    statusStrip;
        private ToolStripStatusLabel lblStatus;

        /* 1. 密钥对生成 */
        private GroupBox       grpKeyGen;
        private Button         btnGenerateKey;
        private Label          lblPriKey;
        private TextBox        txtPriKey;
        private Button         btnCopyPri;
        private Label          lblPubKey;
        private TextBox        txtPubKey;
        private Button         btnCopyPub;

        /* 2. 加密 / 解密 */
        private GroupBox       grpEncDec;
        private Label          lblEncMode;
        /// <summary>
        /// Encrypt and decrypt both read this combo and cmbEncC1, so decryption must use the same
        /// two selections the ciphertext was produced with.
        /// </summary>
        private ComboBox       cmbEncMode;
        private Label          lblEncC1;
        private ComboBox       cmbEncC1;
        private Label          lblEncPubKey;
        private TextBox        txtEncPubKey;
        private Label          lblDecPriKey;
        private TextBox        txtDecPriKey;
        private Label          lblEncPlain;
        private RichTextBox    txtEncPlain;
        private Label          lblEncCipher;
        private RichTextBox    txtEncCipher;
        private Button         btnEncrypt;
        private Button         btnDecrypt;
        private Button         btnCopyCipher;
        private Button         btnCopyPlain;

        /* 3. 签名 / 验签 */
        private GroupBox       grpSign;
        private Label          lblUserId;
        /// <summary>
        /// Set up as an editable DropDown rather than a DropDownList, so GetUserId reads its Text
        /// and a typed ID is used as well as the two preset items.
        /// </summary>
        private ComboBox       cmbUserId;
        private Label          lblSignPriKey;
        private TextBox        txtSignPriKey;
        private Label          lblSignPubKey;
        private TextBox        txtSignPubKey;
        private Label          lblSignMsg;
        private RichTextBox    txtSignMsg;
        private Label          lblSignature;
        private RichTextBox    txtSignature;
        private Button         btnSign;
        private Button         btnVerify;
        private Label          lblVerifyResult;

        /* 4. 签名格式转换 */
        private GroupBox       grpSigConv;
        private Label          lblDerSig;
        private RichTextBox    txtDerSig;
        private Label          lblPlainSig;
        private RichTextBox    txtPlainSig;
        private Button         btnDerToPlain;
        private Button         btnPlainToDer;

        /* 5. 密文格式互转 */
        private GroupBox       grpCipherConv;
        private Label          lblFromMode;
        /// <summary>
        /// These four combos use the same item order as the encryption tab, so the shared index
        /// helpers map them. The defaults convert C1C3C2 to C1C2C3 and keep C1 uncompressed.
        /// </summary>
        private ComboBox       cmbFromMode;
        private Label          lblFromC1;
        private ComboBox       cmbFromC1;
        private Label          lblToMode;
        private ComboBox       cmbToMode;
        private Label          lblToC1;
        private ComboBox       cmbToC1;
        private Label          lblSrcCipher;
        private RichTextBox    txtSrcCipher;
        private Label          lblDstCipher;
        private RichTextBox    txtDstCipher;
        private Button         btnConvertCipher;

        /* 6. 公钥压缩/解压 */
        private GroupBox       grpPubKeyConv;
        private Label          lblSrcPubKey;
        private RichTextBox    txtSrcPubKey;
        private Label          lblDstPubKey;
        private RichTextBox    txtDstPubKey;
        private Button         btnCompressPub;
        private Button         btnDecompressPub;

        private System.ComponentModel.IContainer components = null;

        public Sm2ToolForm()
        {
            // Must run before the title code below, which appends the version to the Text that
            // InitializeComponent sets.
            InitializeComponent();

            // 设置窗口图标（若 EXE 旁存在 app.ico）
            try
            {
                // The icon is optional. A missing file is skipped, and the empty catch swallows
                // any load failure, so the form keeps its default icon.
                string icoPath = Path.Combine(
                    Path.GetDirectoryName(Application.ExecutablePath), "app.ico");
                if (File.Exists(icoPath))
                    this.Icon = new System.Drawing.Icon(icoPath);
            }
            catch { }

            // 动态设置窗口标题
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            Version ver = asm.GetName().Version;
            this.Text = this.Text + " " + ver.Major + "." + ver.Minor;
        }

        /* ===== 辅助方法 ===== */
        private void SetStatus(string msg)
        {
            lblStatus.Text = msg;
        }

        private void ShowError(string title, Exception ex)
        {
            // The dialog is owned by this form, and the same message goes to the status bar with a
            // prefix, so it stays visible after the dialog closes.
            MessageBox.Show(this, ex.Message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            SetStatus("错误: " + ex.Message);
        }

        private void CopyToClipboard(string text)
        {
            // Null or empty text returns at once, leaving the clipboard and status unchanged, so
            // copying an empty box gives no feedback.
            if (string.IsNullOrEmpty(text)) return;
            try
            {
                // Clipboard.SetText can throw when the clipboard is unavailable. Such failures are
                // shown in the status bar, not in a dialog.
                Clipboard.SetText(text);
                SetStatus("已复制到剪贴板");
            }
            catch (Exception ex)
            {
                SetStatus("复制失败: " + ex.Message);
            }
        }

        /* ===== 密钥对生成 ===== */
        private void btnGenerateKey_Click(object sender, EventArgs e)
        {
            try
            {
                var kp = Sm2Util.GenerateKeyPair();
                txtPriKey.Text = Sm2Util.ToHex(kp.PrivateKey);
                txtPubKey.Text = Sm2Util.ToHex(kp.PublicKey);
                SetStatus("密钥对生成成功");
            }
            catch (Exception ex) { ShowError("密钥生成失败", ex); }
        }

        private void btnCopyPri_Click(object sender, EventArgs e) { CopyToClipboard(txtPriKey.Text); }
        private void btnCopyPub_Click(object sender, EventArgs e) { CopyToClipboard(txtPubKey.Text); }

        /* ===== 加密 ===== */
        private Sm2Util.CipherMode GetCipherMode(int idx)
        {
            // Index 1 selects C1C2C3. Any other index, including -1 when nothing is selected,
            // falls back to C1C3C2.
            return idx == 1 ? Sm2Util.CipherMode.C1C2C3 : Sm2Util.CipherMode.C1C3C2;
        }

        private Sm2Util.C1Format GetC1Format(int idx)
        {
            // Index 1 selects Compressed. Every other index gives Uncompressed, matching item 0 of
            // each C1 combo.
            return idx == 1 ? Sm2Util.C1Format.Compressed : Sm2Util.C1Format.Uncompressed;
        }

        private void btnEncrypt_Click(object sender, EventArgs e)
        {
            try
            {
                string pubHex = txtEncPubKey.Text.Trim();
                // The hex key is trimmed but the plaintext is not, so leading or trailing spaces
                // and newlines are encrypted as part of the message.
                string plain = txtEncPlain.Text;
                if (string.IsNullOrEmpty(pubHex)) throw new ArgumentException("请输入公钥");
                if (string.IsNullOrEmpty(plain)) throw new ArgumentException("请输入明文");

                byte[] pub = Sm2Util.FromHex(pubHex);
                byte[] msg = System.Text.Encoding.UTF8.GetBytes(plain);
                var mode = GetCipherMode(cmbEncMode.SelectedIndex);
                var c1fmt = GetC1Format(cmbEncC1.SelectedIndex);

                byte[] cipher = Sm2Util.Encrypt(pub, msg, mode, c1fmt);
                txtEncCipher.Text = Sm2Util.ToHex(cipher);
                SetStatus("加密成功");
            }
            catch (Exception ex) { ShowError("加密失败", ex); }
        }

        private void btnDecrypt_Click(object sender, EventArgs e)
        {
            try
            {
                string priHex = txtDecPriKey.Text.Trim();
                // Reads the same box that encryption writes, so encrypt followed by decrypt
                // round-trips on one tab without copying.
                string cipherHex = txtEncCipher.Text.Trim();
                if (string.IsNullOrEmpty(priHex)) throw new ArgumentException("请输入私钥");
                if (string.IsNullOrEmpty(cipherHex)) throw new ArgumentException("请输入密文");

                byte[] pri = Sm2Util.FromHex(priHex);
                byte[] cipher = Sm2Util.FromHex(cipherHex);
                var mode = GetCipherMode(cmbEncMode.SelectedIndex);
                var c1fmt = GetC1Format(cmbEncC1.SelectedIndex);

                byte[] plain = Sm2Util.Decrypt(pri, cipher, mode, c1fmt);
                // UTF8.GetString replaces invalid byte sequences rather than throwing, so non-text
                // plaintext shows up garbled instead of failing.
                txtEncPlain.Text = System.Text.Encoding.UTF8.GetString(plain);
                SetStatus("解密成功");
            }
            catch (Exception ex) { ShowError("解密失败", ex); }
        }

        private void btnCopyCipher_Click(object sender, EventArgs e) { CopyToClipboard(txtEncCipher.Text); }
        private void btnCopyPlain_Click(object sender, EventArgs e) { CopyToClipboard(txtEncPlain.Text); }

        /* ===== 签名 / 验签 ===== */
        private byte[] GetUserId()
        {
            // Reads Text rather than SelectedItem because the combo is editable.
            string uid = cmbUserId.Text;
            // An empty ID becomes a zero-length array. Sign and verify treat that as a signal to
            // call the Sm2Util overloads that take no ID.
            if (string.IsNullOrEmpty(uid)) return new byte[0]; // 空 = 不使用 ID
            // Any text containing this 16-digit string collapses to exactly those 16 bytes. For
            // example, the preset "1234567812345678 (国标默认)" yields "1234567812345678", so the
            // descriptive suffix is never used as the ID.
            if (uid.Contains("1234567812345678")) return System.Text.Encoding.UTF8.GetBytes("1234567812345678");
            // Other input is used verbatim and untrimmed, so stray spaces change the ID.
            return System.Text.Encoding.UTF8.GetBytes(uid);
        }

        private void btnSign_Click(object sender, EventArgs e)
        {
            try
            {
                string priHex = txtSignPriKey.Text.Trim();
                string msg = txtSignMsg.Text;
                if (string.IsNullOrEmpty(priHex)) throw new ArgumentException("请输入签名私钥");
                if (string.IsNullOrEmpty(msg)) throw new ArgumentException("请输入消息内容");

                byte[] pri = Sm2Util.FromHex(priHex);
                byte[] message = System.Text.Encoding.UTF8.GetBytes(msg);
                // Decoded the same way in btnVerify_Click, so a signature verifies only when both
                // sides resolve the combo text to the same bytes.
                byte[] userid = GetUserId();

                byte[] sig;
                if (userid.Length > 0)
                    sig = Sm2Util.Sign(pri, message, userid);
                else
                    sig = Sm2Util.Sign(pri, message);

                txtSignature.Text = Sm2Util.ToHex(sig);
                // Clears the old verification result so it does not appear to describe the new
                // signature.
                lblVerifyResult.Text = "";
                SetStatus("签名成功");
            }
            catch (Exception ex) { ShowError("签名失败", ex); }
        }

        private void btnVerify_Click(object sender, EventArgs e)
        {
            try
            {
                string pubHex = txtSignPubKey.Text.Trim();
                // Untrimmed, like the signing input, so the message must match byte for byte what
                // was signed.
                string msg = txtSignMsg.Text;
                string sigHex = txtSignature.Text.Trim();
                if (string.IsNullOrEmpty(pubHex)) throw new ArgumentException("请输入验签公钥");
                if (string.IsNullOrEmpty(msg)) throw new ArgumentException("请输入消息内容");
                if (string.IsNullOrEmpty(sigHex)) throw new ArgumentException("请输入签名");

                byte[] pub = Sm2Util.FromHex(pubHex);
                byte[] message = System.Text.Encoding.UTF8.GetBytes(msg);
                byte[] sig = Sm2Util.FromHex(sigHex);
                byte[] userid = GetUserId();

                bool ok;
                if (userid.Length > 0)
                    ok = Sm2Util.Verify(pub, message, sig, userid);
                else
                    ok = Sm2Util.Verify(pub, message, sig);

                // A failed verification is a normal false result, not an exception. It is shown in
                // red on the label and in the status bar, with no dialog.
                lblVerifyResult.Text = ok ? "✓ 验签通过" : "✗ 验签失败";
                lblVerifyResult.ForeColor = ok ? Color.Green : Color.Red;
                SetStatus(ok ? "验签通过" : "验签失败");
            }
            catch (Exception ex) { ShowError("验签失败", ex); }
        }

        /* ===== 签名格式转换 ===== */
        private void btnDerToPlain_Click(object sender, EventArgs e)
        {
            try
            {
                string derHex = txtDerSig.Text.Trim();
                if (string.IsNullOrEmpty(derHex)) throw new ArgumentException("请输入 DER 签名");

                byte[] der = Sm2Util.FromHex(derHex);
                // Each conversion writes into the opposite box, so the two buttons round-trip
                // between the DER and raw representations.
                byte[] plain = Sm2Util.DerSignatureToPlain(der);
                txtPlainSig.Text = Sm2Util.ToHex(plain);
                SetStatus("DER → 裸 转换成功");
            }
            catch (Exception ex) { ShowError("转换失败", ex); }
        }

        private void btnPlainToDer_Click(object sender, EventArgs e)
        {
            try
            {
                string plainHex = txtPlainSig.Text.Trim();
                if (string.IsNullOrEmpty(plainHex)) throw new ArgumentException("请输入裸签名");

                byte[] plain = Sm2Util.FromHex(plainHex);
                byte[] der = Sm2Util.PlainSignatureToDer(plain);
                txtDerSig.Text = Sm2Util.ToHex(der);
                SetStatus("裸 → DER 转换成功");
            }
            catch (Exception ex) { ShowError("转换失败", ex); }
        }

        /* ===== 密文格式互转 ===== */
        private void btnConvertCipher_Click(object sender, EventArgs e)
        {
            try
            {
                string srcHex = txtSrcCipher.Text.Trim();
                if (string.IsNullOrEmpty(srcHex)) throw new ArgumentException("请输入原密文");

                byte[] src = Sm2Util.FromHex(srcHex);
                // The source and target each get a layout and a C1 encoding. Choosing identical
                // from and to settings still passes through ConvertCipher.
                var fromMode = GetCipherMode(cmbFromMode.SelectedIndex);
                var fromFmt = GetC1Format(cmbFromC1.SelectedIndex);
                var toMode = GetCipherMode(cmbToMode.SelectedIndex);
                var toFmt = GetC1Format(cmbToC1.SelectedIndex);

                byte[] dst = Sm2Util.ConvertCipher(src, fromMode, fromFmt, toMode, toFmt);
                txtDstCipher.Text = Sm2Util.ToHex(dst);
                SetStatus("密文格式转换成功");
            }
            catch (Exception ex) { ShowError("转换失败", ex); }
        }

        /* ===== 公钥压缩/解压 ===== */
        private void btnCompressPub_Click(object sender, EventArgs e)
        {
            try
            {
                string hexStr = txtSrcPubKey.Text.Trim();
                if (string.IsNullOrEmpty(hexStr)) throw new ArgumentException("请输入公钥");

                byte[] pub = Sm2Util.FromHex(hexStr);
                // Compress and decompress read the same source box and differ only in this flag.
                // The sizes in the status text come from the label strings, not from checking the
                // output length.
                byte[] compressed = Sm2Util.ChangePubKeyCompressMode(pub, true);
                txtDstPubKey.Text = Sm2Util.ToHex(compressed);
                SetStatus("公钥压缩成功 (→ 33字节)");
            }
            catch (Exception ex) { ShowError("压缩失败", ex); }
        }

        private void btnDecompressPub_Click(object sender, EventArgs e)
        {
            try
            {
                string hexStr = txtSrcPubKey.Text.Trim();
                if (string.IsNullOrEmpty(hexStr)) throw new ArgumentException("请输入公钥");

                byte[] pub = Sm2Util.FromHex(hexStr);
                // Passing false requests the uncompressed form. Input length or prefix checks, if
                // any, happen inside Sm2Util, and their exceptions reach ShowError.
                byte[] decompressed = Sm2Util.ChangePubKeyCompressMode(pub, false);
                txtDstPubKey.Text = Sm2Util.ToHex(decompressed);
                SetStatus("公钥解压成功 (→ 65字节)");
            }
            catch (Exception ex) { ShowError("解压失败", ex); }
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing and non-null. base.Dispose then releases
            // the form and its child controls.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /* ===== 界面布局 ===== */
        private void InitializeComponent()
        {
            tabControl       = new TabControl();
            tabKeyGen        = new TabPage();
            grpKeyGen        = new GroupBox();
            btnGenerateKey   = new Button();
            lblPriKey        = new Label();
            txtPriKey        = new TextBox();
            btnCopyPri       = new Button();
            lblPubKey        = new Label();
            txtPubKey        = new TextBox();
            btnCopyPub       = new Button();
            tabEncDec        = new TabPage();
            grpEncDec        = new GroupBox();
            lblEncMode       = new Label();
            cmbEncMode       = new ComboBox();
            lblEncC1         = new Label();
            cmbEncC1         = new ComboBox();
            lblEncPubKey     = new Label();
            txtEncPubKey     = new TextBox();
            lblDecPriKey     = new Label();
            txtDecPriKey     = new TextBox();
            lblEncPlain      = new Label();
            txtEncPlain      = new RichTextBox();
            lblEncCipher     = new Label();
            txtEncCipher     = new RichTextBox();
            btnEncrypt       = new Button();
            btnDecrypt       = new Button();
            btnCopyCipher    = new Button();
            btnCopyPlain     = new Button();
            tabSign          = new TabPage();
            grpSign          = new GroupBox();
            lblUserId        = new Label();
            cmbUserId        = new ComboBox();
            lblSignPriKey    = new Label();
            txtSignPriKey    = new TextBox();
            lblSignPubKey    = new Label();
            txtSignPubKey    = new TextBox();
            lblSignMsg       = new Label();
            txtSignMsg       = new RichTextBox();
            lblSignature     = new Label();
            txtSignature     = new RichTextBox();
            btnSign          = new Button();
            btnVerify        = new Button();
            lblVerifyResult  = new Label();
            tabSigConv       = new TabPage();
            grpSigConv       = new GroupBox();
            lblDerSig        = new Label();
            txtDerSig        = new RichTextBox();
            lblPlainSig      = new Label();
            txtPlainSig      = new RichTextBox();
            btnDerToPlain    = new Button();
            btnPlainToDer    = new Button();
            tabCipherConv    = new TabPage();
            grpCipherConv    = new GroupBox();
            lblFromMode      = new Label();
            cmbFromMode      = new ComboBox();
            lblFromC1        = new Label();
            cmbFromC1        = new ComboBox();
            lblToMode        = new Label();
            cmbToMode        = new ComboBox();
            lblToC1          = new Label();
            cmbToC1          = new ComboBox();
            lblSrcCipher     = new Label();
            txtSrcCipher     = new RichTextBox();
            lblDstCipher     = new Label();
            txtDstCipher     = new RichTextBox();
            btnConvertCipher = new Button();
            tabPubKeyConv    = new TabPage();
            grpPubKeyConv    = new GroupBox();
            lblSrcPubKey     = new Label();
            txtSrcPubKey     = new RichTextBox();
            lblDstPubKey     = new Label();
            txtDstPubKey     = new RichTextBox();
            btnCompressPub   = new Button();
            btnDecompressPub = new Button();
            statusStrip      = new StatusStrip();
            lblStatus        = new ToolStripStatusLabel();

            tabControl.SuspendLayout();
            statusStrip.SuspendLayout();
            this.SuspendLayout();

            /* 窗体 */
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 560);
            this.Controls.Add(tabControl);
            this.Controls.Add(statusStrip);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = true;
            this.Name = "Sm2ToolForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SM2 国密算法工具";

            /* 选项卡 */
            tabControl.Controls.Add(tabKeyGen);
            tabControl.Controls.Add(tabEncDec);
            tabControl.Controls.Add(tabSign);
            tabControl.Controls.Add(tabSigConv);
            tabControl.Controls.Add(tabCipherConv);
            tabControl.Controls.Add(tabPubKeyConv);
            tabControl.Location = new Point(8, 8);
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.Size = new Size(768, 510);
            tabControl.TabIndex = 0;

            tabKeyGen.Controls.Add(grpKeyGen);
            tabKeyGen.Location = new Point(4, 22);
            tabKeyGen.Name = "tabKeyGen";
            tabKeyGen.Size = new Size(760, 484);
            tabKeyGen.TabIndex = 0;
            tabKeyGen.Text = "密钥对生成";
            tabKeyGen.UseVisualStyleBackColor = true;

            tabEncDec.Controls.Add(grpEncDec);
            tabEncDec.Location = new Point(4, 22);
            tabEncDec.Name = "tabEncDec";
            tabEncDec.Size = new Size(760, 484);
            tabEncDec.TabIndex = 1;
            tabEncDec.Text = "加密 / 解密";
            tabEncDec.UseVisualStyleBackColor = true;

            tabSign.Controls.Add(grpSign);
            tabSign.Location = new Point(4, 22);
            tabSign.Name = "tabSign";
            tabSign.Size = new Size(760, 484);
            tabSign.TabIndex = 2;
            tabSign.Text = "签名 / 验签";
            tabSign.UseVisualStyleBackColor = true;

            tabSigConv.Controls.Add(grpSigConv);
            tabSigConv.Location = new Point(4, 22);
            tabSigConv.Name = "tabSigConv";
            tabSigConv.Size = new Size(760, 484);
            tabSigConv.TabIndex = 3;
            tabSigConv.Text = "签名格式转换";
            tabSigConv.UseVisualStyleBackColor = true;

            tabCipherConv.Controls.Add(grpCipherConv);
            tabCipherConv.Location = new Point(4, 22);
            tabCipherConv.Name = "tabCipherConv";
            tabCipherConv.Size = new Size(760, 484);
            tabCipherConv.TabIndex = 4;
            tabCipherConv.Text = "密文格式互转";
            tabCipherConv.UseVisualStyleBackColor = true;

            tabPubKeyConv.Controls.Add(grpPubKeyConv);
            tabPubKeyConv.Location = new Point(4, 22);
            tabPubKeyConv.Name = "tabPubKeyConv";
            tabPubKeyConv.Size = new Size(760, 484);
            tabPubKeyConv.TabIndex = 5;
            tabPubKeyConv.Text = "公钥压缩/解压";
            tabPubKeyConv.UseVisualStyleBackColor = true;

            /* 状态栏 */
            statusStrip.Items.AddRange(new ToolStripItem[] { lblStatus });
            statusStrip.Location = new Point(0, 538);
            statusStrip.Name = "statusStrip";
            statusStrip.Size = new Size(784, 22);
            statusStrip.TabIndex = 1;
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new Size(32, 17);
            lblStatus.Text = "就绪";

            /* 1. 密钥对生成 */
            grpKeyGen.Text = "SM2 密钥对生成";
            grpKeyGen.Location = new Point(8, 8);
            grpKeyGen.Name = "grpKeyGen";
            grpKeyGen.Size = new Size(744, 468);
            grpKeyGen.TabIndex = 0;
            grpKeyGen.TabStop = false;

            btnGenerateKey.Text = "生成密钥对";
            btnGenerateKey.Location = new Point(20, 30);
            btnGenerateKey.Size = new Size(120, 32);
            btnGenerateKey.Name = "btnGenerateKey";
            btnGenerateKey.TabIndex = 0;
            btnGenerateKey.Click += new EventHandler(btnGenerateKey_Click);

            lblPriKey.Text = "私钥 (Hex, 32字节):";
            lblPriKey.AutoSize = true;
            lblPriKey.Location = new Point(20, 80);
            lblPriKey.Name = "lblPriKey";

            txtPriKey.Location = new Point(20, 100);
            txtPriKey.Size = new Size(620, 21);
            txtPriKey.Name = "txtPriKey";
            txtPriKey.ReadOnly = true;

            btnCopyPri.Text = "复制";
            btnCopyPri.Location = new Point(650, 98);
            btnCopyPri.Size = new Size(75, 25);
            btnCopyPri.Name = "btnCopyPri";
            btnCopyPri.Click += new EventHandler(btnCopyPri_Click);

            lblPubKey.Text = "公钥 (Hex, 65字节, 04开头):";
            lblPubKey.AutoSize = true;
            lblPubKey.Location = new Point(20, 140);
            lblPubKey.Name = "lblPubKey";

            txtPubKey.Location = new Point(20, 160);
            txtPubKey.Size = new Size(620, 21);
            txtPubKey.Name = "txtPubKey";
            txtPubKey.ReadOnly = true;

            btnCopyPub.Text = "复制";
            btnCopyPub.Location = new Point(650, 158);
            btnCopyPub.Size = new Size(75, 25);
            btnCopyPub.Name = "btnCopyPub";
            btnCopyPub.Click += new EventHandler(btnCopyPub_Click);

            grpKeyGen.Controls.Add(btnGenerateKey);
            grpKeyGen.Controls.Add(lblPriKey);
            grpKeyGen.Controls.Add(txtPriKey);
            grpKeyGen.Controls.Add(btnCopyPri);
            grpKeyGen.Controls.Add(lblPubKey);
            grpKeyGen.Controls.Add(txtPubKey);
            grpKeyGen.Controls.Add(btnCopyPub);

            /* 2. 加密 / 解密 */
            grpEncDec.Text = "SM2 加密 / 解密";
            grpEncDec.Location = new Point(8, 8);
            grpEncDec.Name = "grpEncDec";
            grpEncDec.Size = new Size(744, 468);
            grpEncDec.TabIndex = 0;
            grpEncDec.TabStop = false;

            lblEncMode.Text = "密文模式:";
            lblEncMode.AutoSize = true;
            lblEncMode.Location = new Point(20, 30);
            lblEncMode.Name = "lblEncMode";

            cmbEncMode.Location = new Point(90, 27);
            cmbEncMode.Size = new Size(120, 21);
            cmbEncMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbEncMode.Items.AddRange(new object[] { "C1C3C2 (新国标)", "C1C2C3 (旧标准)" });
            cmbEncMode.SelectedIndex = 0;

            lblEncC1.Text = "C1编码:";
            lblEncC1.AutoSize = true;
            lblEncC1.Location = new Point(230, 30);
            lblEncC1.Name = "lblEncC1";

            cmbEncC1.Location = new Point(300, 27);
            cmbEncC1.Size = new Size(120, 21);
            cmbEncC1.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbEncC1.Items.AddRange(new object[] { "未压缩 (04, 65B)", "压缩 (02/03, 33B)" });
            cmbEncC1.SelectedIndex = 0;

            lblEncPubKey.Text = "加密用公钥 (Hex):";
            lblEncPubKey.AutoSize = true;
            lblEncPubKey.Location = new Point(20, 70);
            lblEncPubKey.Name = "lblEncPubKey";

            txtEncPubKey.Location = new Point(20, 90);
            txtEncPubKey.Size = new Size(710, 21);
            txtEncPubKey.Name = "txtEncPubKey";

            lblDecPriKey.Text = "解密用私钥 (Hex, 32字节):";
            lblDecPriKey.AutoSize = true;
            lblDecPriKey.Location = new Point(20, 130);
            lblDecPriKey.Name = "lblDecPriKey";

            txtDecPriKey.Location = new Point(20, 150);
            txtDecPriKey.Size = new Size(710, 21);
            txtDecPriKey.Name = "txtDecPriKey";

            lblEncPlain.Text = "明文 (UTF-8文本):";
            lblEncPlain.AutoSize = true;
            lblEncPlain.Location = new Point(20, 190);
            lblEncPlain.Name = "lblEncPlain";

            txtEncPlain.Location = new Point(20, 210);
            txtEncPlain.Size = new Size(710, 70);
            txtEncPlain.BorderStyle = BorderStyle.FixedSingle;
            txtEncPlain.ScrollBars = RichTextBoxScrollBars.Vertical;
            txtEncPlain.Name = "txtEncPlain";

            lblEncCipher.Text = "密文 (Hex):";
            lblEncCipher.AutoSize = true;
            lblEncCipher.Location = new Point(20, 290);
            lblEncCipher.Name = "lblEncCipher";

            txtEncCipher.Location = new Point(20, 310);
            txtEncCipher.Size = new Size(710, 120);
            txtEncCipher.BorderStyle = BorderStyle.FixedSingle;
            txtEncCipher.ScrollBars = RichTextBoxScrollBars.Vertical;
            txtEncCipher.WordWrap = false;
            txtEncCipher.Name = "txtEncCipher";

            btnEncrypt.Text = "加密 ▼";
            btnEncrypt.Location = new Point(20, 440);
            btnEncrypt.Size = new Size(100, 28);
            btnEncrypt.Name = "btnEncrypt";
            btnEncrypt.Click += new EventHandler(btnEncrypt_Click);

            btnDecrypt.Text = "解密 ▲";
            btnDecrypt.Location = new Point(130, 440);
            btnDecrypt.Size = new Size(100, 28);
            btnDecrypt.Name = "btnDecrypt";
            btnDecrypt.Click += new EventHandler(btnDecrypt_Click);

            btnCopyCipher.Text = "复制密文";
            btnCopyCipher.Location = new Point(240, 440);
            btnCopyCipher.Size = new Size(80, 28);
            btnCopyCipher.Name = "btnCopyCipher";
            btnCopyCipher.Click += new EventHandler(btnCopyCipher_Click);

            btnCopyPlain.Text = "复制明文";
            btnCopyPlain.Location = new Point(330, 440);
            btnCopyPlain.Size = new Size(80, 28);
            btnCopyPlain.Name = "btnCopyPlain";
            btnCopyPlain.Click += new EventHandler(btnCopyPlain_Click);

            grpEncDec.Controls.Add(lblEncMode);
            grpEncDec.Controls.Add(cmbEncMode);
            grpEncDec.Controls.Add(lblEncC1);
            grpEncDec.Controls.Add(cmbEncC1);
            grpEncDec.Controls.Add(lblEncPubKey);
            grpEncDec.Controls.Add(txtEncPubKey);
            grpEncDec.Controls.Add(lblDecPriKey);
            grpEncDec.Controls.Add(txtDecPriKey);
            grpEncDec.Controls.Add(lblEncPlain);
            grpEncDec.Controls.Add(txtEncPlain);
            grpEncDec.Controls.Add(lblEncCipher);
            grpEncDec.Controls.Add(txtEncCipher);
            grpEncDec.Controls.Add(btnEncrypt);
            grpEncDec.Controls.Add(btnDecrypt);
            grpEncDec.Controls.Add(btnCopyCipher);
            grpEncDec.Controls.Add(btnCopyPlain);

            /* 3. 签名 / 验签 */
            grpSign.Text = "SM2 签名 / 验签";
            grpSign.Location = new Point(8, 8);
            grpSign.Name = "grpSign";
            grpSign.Size = new Size(744, 468);
            grpSign.TabIndex = 0;
            grpSign.TabStop = false;

            lblUserId.Text = "UserID:";
            lblUserId.AutoSize = true;
            lblUserId.Location = new Point(20, 30);
            lblUserId.Name = "lblUserId";

            cmbUserId.Location = new Point(80, 27);
            cmbUserId.Size = new Size(250, 21);
            cmbUserId.DropDownStyle = ComboBoxStyle.DropDown;
            cmbUserId.Items.AddRange(new object[] { "1234567812345678 (国标默认)", "" });
            cmbUserId.SelectedIndex = 0;

            lblSignPriKey.Text = "签名私钥 (Hex, 32字节):";
            lblSignPriKey.AutoSize = true;
            lblSignPriKey.Location = new Point(20, 70);
            lblSignPriKey.Name = "lblSignPriKey";

            txtSignPriKey.Location = new Point(20, 90);
            txtSignPriKey.Size = new Size(710, 21);
            txtSignPriKey.Name = "txtSignPriKey";

            lblSignPubKey.Text = "验签公钥 (Hex):";
            lblSignPubKey.AutoSize = true;
            lblSignPubKey.Location = new Point(20, 130);
            lblSignPubKey.Name = "lblSignPubKey";

            txtSignPubKey.Location = new Point(20, 150);
            txtSignPubKey.Size = new Size(710, 21);
            txtSignPubKey.Name = "txtSignPubKey";

            lblSignMsg.Text = "消息内容 (UTF-8文本):";
            lblSignMsg.AutoSize = true;
            lblSignMsg.Location = new Point(20, 190);
            lblSignMsg.Name = "lblSignMsg";

            txtSignMsg.Location = new Point(20, 210);
            txtSignMsg.Size = new Size(710, 70);
            txtSignMsg.BorderStyle = BorderStyle.FixedSingle;
            txtSignMsg.ScrollBars = RichTextBoxScrollBars.Vertical;
            txtSignMsg.Name = "txtSignMsg";

            lblSignature.Text = "签名 (Hex, DER编码):";
            lblSignature.AutoSize = true;
            lblSignature.Location = new Point(20, 290);
            lblSignature.Name = "lblSignature";

            txtSignature.Location = new Point(20, 310);
            txtSignature.Size = new Size(710, 120);
            txtSignature.BorderStyle = BorderStyle.FixedSingle;
            txtSignature.ScrollBars = RichTextBoxScrollBars.Vertical;
            txtSignature.WordWrap = false;
            txtSignature.Name = "txtSignature";

            btnSign.Text = "签名";
            btnSign.Location = new Point(20, 440);
            btnSign.Size = new Size(100, 28);
            btnSign.Name = "btnSign";
            btnSign.Click += new EventHandler(btnSign_Click);

            btnVerify.Text = "验签";
            btnVerify.Location = new Point(130, 440);
            btnVerify.Size = new Size(100, 28);
            btnVerify.Name = "btnVerify";
            btnVerify.Click += new EventHandler(btnVerify_Click);

            lblVerifyResult.Text = "";
            lblVerifyResult.Location = new Point(250, 445);
            lblVerifyResult.AutoSize = true;
            lblVerifyResult.Font = new Font("宋体", 10F, FontStyle.Bold);
            lblVerifyResult.Name = "lblVerifyResult";

            grpSign.Controls.Add(lblUserId);
            grpSign.Controls.Add(cmbUserId);
            grpSign.Controls.Add(lblSignPriKey);
            grpSign.Controls.Add(txtSignPriKey);
            grpSign.Controls.Add(lblSignPubKey);
            grpSign.Controls.Add(txtSignPubKey);
            grpSign.Controls.Add(lblSignMsg);
            grpSign.Controls.Add(txtSignMsg);
            grpSign.Controls.Add(lblSignature);
            grpSign.Controls.Add(txtSignature);
            grpSign.Controls.Add(btnSign);
            grpSign.Controls.Add(btnVerify);
            grpSign.Controls.Add(lblVerifyResult);

            /* 4. 签名格式转换 */
            grpSigConv.Text = "签名格式转换 (DER ↔ 裸64字节)";
            grpSigConv.Location = new Point(8, 8);
            grpSigConv.Name = "grpSigConv";
            grpSigConv.Size = new Size(744, 468);
            grpSigConv.TabIndex = 0;
            grpSigConv.TabStop = false;

            lblDerSig.Text = "DER 编码签名 (Hex):";
            lblDerSig.AutoSize = true;
            lblDerSig.Location = new Point(20, 30);
            lblDerSig.Name = "lblDerSig";

            txtDerSig.Location = new Point(20, 50);
            txtDerSig.Size = new Size(710, 150);
            txtDerSig.BorderStyle = BorderStyle.FixedSingle;
            txtDerSig.ScrollBars = RichTextBoxScrollBars.Vertical;
            txtDerSig.WordWrap = false;
            txtDerSig.Name = "txtDerSig";

            lblPlainSig.Text = "裸签名 r||s (Hex, 64字节):";
            lblPlainSig.AutoSize = true;
            lblPlainSig.Location = new Point(20, 210);
            lblPlainSig.Name = "lblPlainSig";

            txtPlainSig.Location = new Point(20, 230);
            txtPlainSig.Size = new Size(710, 180);
            txtPlainSig.BorderStyle = BorderStyle.FixedSingle;
            txtPlainSig.ScrollBars = RichTextBoxScrollBars.Vertical;
            txtPlainSig.WordWrap = false;
            txtPlainSig.Name = "txtPlainSig";

            btnDerToPlain.Text = "DER → 裸";
            btnDerToPlain.Location = new Point(20, 440);
            btnDerToPlain.Size = new Size(100, 28);
            btnDerToPlain.Name = "btnDerToPlain";
            btnDerToPlain.Click += new EventHandler(btnDerToPlain_Click);

            btnPlainToDer.Text = "裸 → DER";
            btnPlainToDer.Location = new Point(130, 440);
            btnPlainToDer.Size = new Size(100, 28);
            btnPlainToDer.Name = "btnPlainToDer";
            btnPlainToDer.Click += new EventHandler(btnPlainToDer_Click);

            grpSigConv.Controls.Add(lblDerSig);
            grpSigConv.Controls.Add(txtDerSig);
            grpSigConv.Controls.Add(lblPlainSig);
            grpSigConv.Controls.Add(txtPlainSig);
            grpSigConv.Controls.Add(btnDerToPlain);
            grpSigConv.Controls.Add(btnPlainToDer);

            /* 5. 密文格式互转 */
            grpCipherConv.Text = "密文格式互转 (拼接顺序 + C1编码)";
            grpCipherConv.Location = new Point(8, 8);
            grpCipherConv.Name = "grpCipherConv";
            grpCipherConv.Size = new Size(744, 468);
            grpCipherConv.TabIndex = 0;
            grpCipherConv.TabStop = false;

            lblFromMode.Text = "原顺序:";
            lblFromMode.AutoSize = true;
            lblFromMode.Location = new Point(20, 30);
            lblFromMode.Name = "lblFromMode";

            cmbFromMode.Location = new Point(80, 27);
            cmbFromMode.Size = new Size(100, 21);
            cmbFromMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbFromMode.Items.AddRange(new object[] { "C1C3C2", "C1C2C3" });
            cmbFromMode.SelectedIndex = 0;

            lblFromC1.Text = "原C1:";
            lblFromC1.AutoSize = true;
            lblFromC1.Location = new Point(190, 30);
            lblFromC1.Name = "lblFromC1";

            cmbFromC1.Location = new Point(240, 27);
            cmbFromC1.Size = new Size(100, 21);
            cmbFromC1.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbFromC1.Items.AddRange(new object[] { "未压缩", "压缩" });
            cmbFromC1.SelectedIndex = 0;

            lblToMode.Text = "目标顺序:";
            lblToMode.AutoSize = true;
            lblToMode.Location = new Point(350, 30);
            lblToMode.Name = "lblToMode";

            cmbToMode.Location = new Point(410, 27);
            cmbToMode.Size = new Size(100, 21);
            cmbToMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbToMode.Items.AddRange(new object[] { "C1C3C2", "C1C2C3" });
            cmbToMode.SelectedIndex = 1;

            lblToC1.Text = "目标C1:";
            lblToC1.AutoSize = true;
            lblToC1.Location = new Point(520, 30);
            lblToC1.Name = "lblToC1";

            cmbToC1.Location = new Point(570, 27);
            cmbToC1.Size = new Size(100, 21);
            cmbToC1.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbToC1.Items.AddRange(new object[] { "未压缩", "压缩" });
            cmbToC1.SelectedIndex = 0;

            lblSrcCipher.Text = "原密文 (Hex):";
            lblSrcCipher.AutoSize = true;
            lblSrcCipher.Location = new Point(20, 70);
            lblSrcCipher.Name = "lblSrcCipher";

            txtSrcCipher.Location = new Point(20, 90);
            txtSrcCipher.Size = new Size(710, 150);
            txtSrcCipher.BorderStyle = BorderStyle.FixedSingle;
            txtSrcCipher.ScrollBars = RichTextBoxScrollBars.Vertical;
            txtSrcCipher.WordWrap = false;
            txtSrcCipher.Name = "txtSrcCipher";

            lblDstCipher.Text = "转换后密文 (Hex):";
            lblDstCipher.AutoSize = true;
            lblDstCipher.Location = new Point(20, 250);
            lblDstCipher.Name = "lblDstCipher";

            txtDstCipher.Location = new Point(20, 270);
            txtDstCipher.Size = new Size(710, 160);
            txtDstCipher.BorderStyle = BorderStyle.FixedSingle;
            txtDstCipher.ScrollBars = RichTextBoxScrollBars.Vertical;
            txtDstCipher.WordWrap = false;
            txtDstCipher.ReadOnly = true;
            txtDstCipher.Name = "txtDstCipher";

            btnConvertCipher.Text = "转换 >>";
            btnConvertCipher.Location = new Point(20, 440);
            btnConvertCipher.Size = new Size(120, 28);
            btnConvertCipher.Name = "btnConvertCipher";
            btnConvertCipher.Click += new EventHandler(btnConvertCipher_Click);

            grpCipherConv.Controls.Add(lblFromMode);
            grpCipherConv.Controls.Add(cmbFromMode);
            grpCipherConv.Controls.Add(lblFromC1);
            grpCipherConv.Controls.Add(cmbFromC1);
            grpCipherConv.Controls.Add(lblToMode);
            grpCipherConv.Controls.Add(cmbToMode);
            grpCipherConv.Controls.Add(lblToC1);
            grpCipherConv.Controls.Add(cmbToC1);
            grpCipherConv.Controls.Add(lblSrcCipher);
            grpCipherConv.Controls.Add(txtSrcCipher);
            grpCipherConv.Controls.Add(lblDstCipher);
            grpCipherConv.Controls.Add(txtDstCipher);
            grpCipherConv.Controls.Add(btnConvertCipher);

            /* 6. 公钥压缩/解压 */
            grpPubKeyConv.Text = "公钥压缩 / 解压";
            grpPubKeyConv.Location = new Point(8, 8);
            grpPubKeyConv.Name = "grpPubKeyConv";
            grpPubKeyConv.Size = new Size(744, 468);
            grpPubKeyConv.TabIndex = 0;
            grpPubKeyConv.TabStop = false;

            lblSrcPubKey.Text = "输入公钥 (Hex, 33B 或 65B):";
            lblSrcPubKey.AutoSize = true;
            lblSrcPubKey.Location = new Point(20, 30);
            lblSrcPubKey.Name = "lblSrcPubKey";

            txtSrcPubKey.Location = new Point(20, 50);
            txtSrcPubKey.Size = new Size(710, 170);
            txtSrcPubKey.BorderStyle = BorderStyle.FixedSingle;
            txtSrcPubKey.ScrollBars = RichTextBoxScrollBars.Vertical;
            txtSrcPubKey.WordWrap = false;
            txtSrcPubKey.Name = "txtSrcPubKey";

            lblDstPubKey.Text = "输出公钥 (Hex):";
            lblDstPubKey.AutoSize = true;
            lblDstPubKey.Location = new Point(20, 230);
            lblDstPubKey.Name = "lblDstPubKey";

            txtDstPubKey.Location = new Point(20, 250);
            txtDstPubKey.Size = new Size(710, 180);
            txtDstPubKey.BorderStyle = BorderStyle.FixedSingle;
            txtDstPubKey.ScrollBars = RichTextBoxScrollBars.Vertical;
            txtDstPubKey.WordWrap = false;
            txtDstPubKey.ReadOnly = true;
            txtDstPubKey.Name = "txtDstPubKey";

            btnCompressPub.Text = "压缩 (→ 33B)";
            btnCompressPub.Location = new Point(20, 440);
            btnCompressPub.Size = new Size(120, 28);
            btnCompressPub.Name = "btnCompressPub";
            btnCompressPub.Click += new EventHandler(btnCompressPub_Click);

            btnDecompressPub.Text = "解压 (→ 65B)";
            btnDecompressPub.Location = new Point(150, 440);
            btnDecompressPub.Size = new Size(120, 28);
            btnDecompressPub.Name = "btnDecompressPub";
            btnDecompressPub.Click += new EventHandler(btnDecompressPub_Click);

            grpPubKeyConv.Controls.Add(lblSrcPubKey);
            grpPubKeyConv.Controls.Add(txtSrcPubKey);
            grpPubKeyConv.Controls.Add(lblDstPubKey);
            grpPubKeyConv.Controls.Add(txtDstPubKey);
            grpPubKeyConv.Controls.Add(btnCompressPub);
            grpPubKeyConv.Controls.Add(btnDecompressPub);

            tabControl.ResumeLayout(false);
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
