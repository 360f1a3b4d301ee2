/*
 * Wraps BouncyCastle's SM2 engine and signer over one shared hand-built curve for key generation,
 * encryption, decryption, signing and verification, and adds format conversions. Encrypt takes the
 * engine's fixed C1||C2||C3 output, which has a 65-byte C1, splits it, re-encodes C1 and
 * reassembles the fields in the chosen order. Decrypt reverses this and always hands the engine
 * the native layout. ConvertCipher reuses the same split, ReEncodeC1 and Concat steps without
 * needing any key. Signatures move between DER and a 64-byte r||s form, and the hex helpers
 * convert between text and bytes.
 */
using System;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.Asn1.X9;

namespace Sm2Tool
{
    /// <summary>
    /// SM2 算法 C# 封装。
    /// 说明：
    ///   1) 密钥对的“原始”表示为 32 字节私钥 + 未压缩 65 字节（0x04||X||Y）公钥。
    ///   2) 加密结果由调用方自行选择 C1/C3/C2 组合顺序；C1 可选压缩编码。
    /// </summary>
    public static class Sm2Util
    {
        /// <summary>
        /// Sets the order of the three ciphertext fields; the shorter Encrypt and Decrypt overloads
        /// default to C1C3C2 with an uncompressed C1.
        /// </summary>
        public enum CipherMode { C1C2C3, C1C3C2 }
        public enum C1Format  { Uncompressed, Compressed }

        /// <summary>
        /// Used as the signer ID whenever Sign or Verify is called without one. Signer and verifier
        /// must use the same ID, because it is hashed into the signed digest.
        /// </summary>
        private static readonly byte[] DEFAULT_USER_ID =
            Encoding.UTF8.GetBytes("1234567812345678");

        // SM2 公钥长度
        private const int C1_UNCOMPRESSED_LEN = 65;
        /// <summary>
        /// These lengths also serve as the accepted public key sizes, since a public key and C1 are
        /// both encoded curve points: one prefix byte plus a 32-byte X, and for the uncompressed
        /// form a 32-byte Y as well.
        /// </summary>
        private const int C1_COMPRESSED_LEN   = 33;
        // SM3 摘要长度
        private const int C3_LEN              = 32;

        // 手工构造 SM2 曲线参数（国密常量，避免名称解析差异）
        private static readonly Sm2Curve _curve = Sm2Curve.CreateManual();

        /// <summary>
        /// One generator is shared by key generation and every encryption. It supplies the
        /// per-message random value, so encrypting the same plaintext twice gives different
        /// ciphertexts.
        /// </summary>
        private static readonly SecureRandom _secureRandom = new SecureRandom();

        public sealed class KeyPair
        {
            /// <summary>
            /// Raw bytes only: the curve and format are implied by this class, not stored with the
            /// key.
            /// </summary>
            public byte[] PrivateKey; // 32 字节
            public byte[] PublicKey;  // 65 字节未压缩
        }

        public static KeyPair GenerateKeyPair()
        {
            var gen = new ECKeyPairGenerator();
            gen.Init(new ECKeyGenerationParameters(_curve.Domain, _secureRandom));
            var kp = gen.GenerateKeyPair();
            var priv = (ECPrivateKeyParameters)kp.Private;
            var pub  = (ECPublicKeyParameters)kp.Public;
            var r = new KeyPair();
            // D may be shorter than 32 bytes; it is stored left-padded with zeros to 32 bytes.
            r.PrivateKey = BigIntTo32(priv.D);
            r.PublicKey  = pub.Q.GetEncoded(false); // 65 字节
            return r;
        }

        public static byte[] Encrypt(byte[] publicKey, byte[] plain)
        {
            return Encrypt(publicKey, plain, CipherMode.C1C3C2);
        }

        public static byte[] Encrypt(byte[] publicKey, byte[] plain, CipherMode mode)
        {
            return Encrypt(publicKey, plain, mode, C1Format.Uncompressed);
        }

        public static byte[] Encrypt(byte[] publicKey, byte[] plain, CipherMode mode, C1Format c1Format)
        {
            // Either key encoding is accepted because DecodePoint reads the prefix byte to tell
            // compressed from uncompressed.
            if (publicKey == null || (publicKey.Length != C1_UNCOMPRESSED_LEN && publicKey.Length != C1_COMPRESSED_LEN))
                throw new ArgumentException("公钥必须为 33（压缩）或 65（未压缩）字节");
            if (plain == null) throw new ArgumentException("明文不能为 null");

            var pubPoint = _curve.Curve.DecodePoint(publicKey);
            var pubParams = new ECPublicKeyParameters(pubPoint, _curve.Domain);
            var engine = new SM2Engine();
            // ParametersWithRandom hands the engine the generator it draws its ephemeral value
            // from.
            engine.Init(true, new ParametersWithRandom(pubParams, _secureRandom));

            // BC 原生输出：C1 || C2 || C3（C1 为 65 字节未压缩点）
            var encrypted = engine.ProcessBlock(plain, 0, plain.Length);

            // For a 10-byte plaintext the engine returns 65 + 10 + 32 = 107 bytes, so c2Len = 107
            // - 65 - 32 = 10; C2 always has the plaintext's length.
            int c2Len = encrypted.Length - C1_UNCOMPRESSED_LEN - C3_LEN;
            byte[] c1 = new byte[C1_UNCOMPRESSED_LEN];
            byte[] c2 = new byte[c2Len];
            byte[] c3 = new byte[C3_LEN];
            Buffer.BlockCopy(encrypted, 0,                     c1, 0, C1_UNCOMPRESSED_LEN);
            Buffer.BlockCopy(encrypted, C1_UNCOMPRESSED_LEN,   c2, 0, c2Len);
            Buffer.BlockCopy(encrypted, C1_UNCOMPRESSED_LEN + c2Len, c3, 0, C3_LEN);

            // Choosing the 33-byte compressed C1 shortens the result by 32 bytes, so the 107 bytes
            // for a 10-byte message become 75.
            byte[] c1Out = ReEncodeC1(c1, c1Format);
            return Concat(c1Out, c2, c3, mode);
        }

        public static byte[] Decrypt(byte[] privateKey, byte[] cipher)
        {
            return Decrypt(privateKey, cipher, CipherMode.C1C3C2);
        }

        public static byte[] Decrypt(byte[] privateKey, byte[] cipher, CipherMode mode)
        {
            return Decrypt(privateKey, cipher, mode, C1Format.Uncompressed);
        }

        /// <summary>
        /// The mode and C1 format must match the ones used when encrypting. Field boundaries are
        /// computed from these settings alone, and nothing in the bytes marks them.
        /// </summary>
        public static byte[] Decrypt(byte[] privateKey, byte[] cipher, CipherMode mode, C1Format c1Format)
        {
            if (privateKey == null || privateKey.Length != C3_LEN)
                throw new ArgumentException("私钥必须为 32 字节");
            if (cipher == null || cipher.Length < C1_UNCOMPRESSED_LEN)
                throw new ArgumentException("密文长度异常");

            // Example: a 75-byte C1C3C2 cipher with a compressed C1 splits as 33 + 32 + 10, giving
            // c2Len 10. Read as uncompressed, c2Len would be 75 - 65 - 32 = -22, which is rejected
            // below.
            int c1Len = (c1Format == C1Format.Compressed) ? C1_COMPRESSED_LEN : C1_UNCOMPRESSED_LEN;
            int c2Len = cipher.Length - c1Len - C3_LEN;
            // A negative c2Len means the input cannot even hold C1 and C3 in the chosen format.
            if (c2Len < 0) throw new ArgumentException("密文长度异常");
            byte[] c1 = new byte[c1Len];
            byte[] c2 = new byte[c2Len];
            byte[] c3 = new byte[C3_LEN];

            // In C1C2C3 the digest is last; in C1C3C2 it sits directly after C1 and C2 takes the
            // rest.
            if (mode == CipherMode.C1C2C3)
            {
                Buffer.BlockCopy(cipher, 0,           c1, 0, c1Len);
                Buffer.BlockCopy(cipher, c1Len,       c2, 0, c2Len);
                Buffer.BlockCopy(cipher, c1Len + c2Len, c3, 0, C3_LEN);
            }
            else // C1C3C2
            {
                Buffer.BlockCopy(cipher, 0,           c1, 0, c1Len);
                Buffer.BlockCopy(cipher, c1Len,       c3, 0, C3_LEN);
                Buffer.BlockCopy(cipher, c1Len + C3_LEN, c2, 0, c2Len);
            }

            // BC 的 SM2Engine 按 65 字节未压缩点读取 C1，
            // 故统一转成 65 字节后再按 C1 || C2 || C3 拼回。
            byte[] c1Uncompressed = ReEncodeC1(c1, C1Format.Uncompressed);
            byte[] bcEncrypted = new byte[C1_UNCOMPRESSED_LEN + c2Len + C3_LEN];
            Buffer.BlockCopy(c1Uncompressed, 0, bcEncrypted, 0,               C1_UNCOMPRESSED_LEN);
            Buffer.BlockCopy(c2,             0, bcEncrypted, C1_UNCOMPRESSED_LEN, c2Len);
            Buffer.BlockCopy(c3,             0, bcEncrypted, C1_UNCOMPRESSED_LEN + c2Len, C3_LEN);

            // Sign 1 reads the 32 bytes as a non-negative big-endian number, even when the top bit
            // is set.
            var d = new BigInteger(1, privateKey);
            var privParams = new ECPrivateKeyParameters(d, _curve.Domain);
            var engine = new SM2Engine();
            engine.Init(false, privParams);
            // The engine recomputes C3 from the recovered plaintext and throws
            // InvalidCipherTextException when it does not match, for example with a wrong key or a
            // mismatched mode.
            return engine.ProcessBlock(bcEncrypted, 0, bcEncrypted.Length);
        }

        public static byte[] Sign(byte[] privateKey, byte[] msg)
        {
            return Sign(privateKey, msg, DEFAULT_USER_ID);
        }

        /// <summary>
        /// SM2Signer hashes the user ID together with the public key and curve parameters into a
        /// prefix before the message, so Verify needs the same ID. The signature comes back
        /// DER-encoded; DerSignatureToPlain turns it into 64 bytes.
        /// </summary>
        public static byte[] Sign(byte[] privateKey, byte[] msg, byte[] userId)
        {
            var d = new BigInteger(1, privateKey);
            var privParams = new ECPrivateKeyParameters(d, _curve.Domain);
            var signer = new SM2Signer();
            signer.Init(true, new ParametersWithID(privParams, userId));
            signer.BlockUpdate(msg, 0, msg.Length);
            return signer.GenerateSignature();
        }

        public static bool Verify(byte[] publicKey, byte[] msg, byte[] signature)
        {
            return Verify(publicKey, msg, signature, DEFAULT_USER_ID);
        }

        /// <summary>
        /// Expects the DER form that Sign returns, so a 64-byte r||s signature must go through
        /// PlainSignatureToDer first.
        /// </summary>
        public static bool Verify(byte[] publicKey, byte[] msg, byte[] signature, byte[] userId)
        {
            var pub = _curve.Curve.DecodePoint(publicKey);
            var pubParams = new ECPublicKeyParameters(pub, _curve.Domain);
            var signer = new SM2Signer();
            signer.Init(false, new ParametersWithID(pubParams, userId));
            signer.BlockUpdate(msg, 0, msg.Length);
            return signer.VerifySignature(signature);
        }

        /// <summary>
        /// Reads a DER SEQUENCE of two INTEGERs, r and s. DER drops leading zeros and may add a
        /// 0x00 sign byte, so BigIntTo32 brings each value to exactly 32 big-endian bytes, and the
        /// result is r||s.
        /// </summary>
        public static byte[] DerSignatureToPlain(byte[] derSig)
        {
            var obj = Org.BouncyCastle.Asn1.Asn1Object.FromByteArray(derSig);
            var seq = (Org.BouncyCastle.Asn1.Asn1Sequence)obj;
            var r = (Org.BouncyCastle.Asn1.DerInteger)seq[0];
            var s = (Org.BouncyCastle.Asn1.DerInteger)seq[1];
            byte[] rb = BigIntTo32(r.Value);
            byte[] sb = BigIntTo32(s.Value);
            var result = new byte[64];
            System.Array.Copy(rb, 0, result, 0, 32);
            System.Array.Copy(sb, 0, result, 32, 32);
            return result;
        }

        public static byte[] PlainSignatureToDer(byte[] plainSig)
        {
            if (plainSig == null || plainSig.Length != 64)
                throw new ArgumentException("签名必须是 64 字节");
            byte[] rb = new byte[32];
            byte[] sb = new byte[32];
            System.Array.Copy(plainSig, 0, rb, 0, 32);
            System.Array.Copy(plainSig, 32, sb, 0, 32);
            // Sign 1 keeps each half non-negative; DerInteger then writes the minimal encoding and
            // adds a 0x00 byte when the top bit is set.
            var r = new BigInteger(1, rb);
            var s = new BigInteger(1, sb);
            var v = new Org.BouncyCastle.Asn1.Asn1EncodableVector();
            v.Add(new Org.BouncyCastle.Asn1.DerInteger(r));
            v.Add(new Org.BouncyCastle.Asn1.DerInteger(s));
            return new Org.BouncyCastle.Asn1.DerSequence(v).GetDerEncoded();
        }

        /// <summary>
        /// Left-pads the unsigned big-endian magnitude with zeros; for example, a 31-byte value is
        /// copied from index 1, so result[0] is 0. A value needing more than 32 bytes gives a
        /// negative destination index, and the copy throws.
        /// </summary>
        private static byte[] BigIntTo32(BigInteger v)
        {
            byte[] raw = v.ToByteArrayUnsigned();
            var result = new byte[32];
            System.Array.Copy(raw, 0, result, 32 - raw.Length, raw.Length);
            return result;
        }

        /// <summary>
        /// The source format is decided by length alone: 33 means compressed and 65 means
        /// uncompressed. When source and target match, the bytes are cloned so the caller never
        /// shares the input array; otherwise the point is decoded and encoded again in the other
        /// form.
        /// </summary>
        private static byte[] ReEncodeC1(byte[] c1, C1Format target)
        {
            if (c1.Length != C1_COMPRESSED_LEN && c1.Length != C1_UNCOMPRESSED_LEN)
                throw new ArgumentException("C1 长度必须为 33（压缩）或 65（未压缩）字节");
            bool srcCompressed = c1.Length == C1_COMPRESSED_LEN;
            bool wantCompressed = target == C1Format.Compressed;
            if (srcCompressed == wantCompressed) return (byte[])c1.Clone();
            var p = _curve.Curve.DecodePoint(c1);
            return p.GetEncoded(wantCompressed);
        }

        /// <summary>
        /// The lengths of c1 and c2 are taken as given; only C3's fixed 32 bytes is checked, so the
        /// result is c1 + c2 + 32 bytes long.
        /// </summary>
        private static byte[] Concat(byte[] c1, byte[] c2, byte[] c3, CipherMode mode)
        {
            if (c1 == null || c2 == null || c3 == null)
                throw new ArgumentException("c1/c2/c3 不能为 null");
            if (c3.Length != C3_LEN)
                throw new ArgumentException("c3(SM3 摘要) 必须为 32 字节");
            var result = new byte[c1.Length + c2.Length + c3.Length];
            if (mode == CipherMode.C1C2C3)
            {
                Buffer.BlockCopy(c1, 0, result, 0,                c1.Length);
                Buffer.BlockCopy(c2, 0, result, c1.Length,        c2.Length);
                Buffer.BlockCopy(c3, 0, result, c1.Length + c2.Length, c3.Length);
            }
            else // C1C3C2
            {
                Buffer.BlockCopy(c1, 0, result, 0,                c1.Length);
                Buffer.BlockCopy(c3, 0, result, c1.Length,        c3.Length);
                Buffer.BlockCopy(c2, 0, result, c1.Length + c3.Length, c2.Length);
            }
            return result;
        }

        /// <summary>
        /// 将密文从其他模板（如 CA-Standard）的字段顺序/C1 格式转换为当前选择的格式。
        /// 仅对“以公钥加密得到的密文”有效；粘贴私钥时无意义。
        /// </summary>
        public static byte[] ConvertCipher(byte[] cipher, CipherMode fromMode, C1Format fromC1,
                                           CipherMode toMode, C1Format toC1)
        {
            if (cipher == null) throw new ArgumentException("密文不能为 null");

            int fromC1Len = (fromC1 == C1Format.Compressed) ? C1_COMPRESSED_LEN : C1_UNCOMPRESSED_LEN;
            // The minimum is C1 plus C3, so a cipher from an empty plaintext passes with c2Len 0.
            // Example: a 107-byte C1C2C3 cipher with an uncompressed C1, converted to C1C3C2 with
            // a compressed C1, becomes 33 + 32 + 10 = 75 bytes.
            if (cipher.Length < fromC1Len + C3_LEN) throw new ArgumentException("密文长度异常");

            // 先拆分为 C1(原格式) / C2 / C3（按源顺序）
            int c2Len = cipher.Length - fromC1Len - C3_LEN;
            byte[] c1 = new byte[fromC1Len];
            byte[] c2 = new byte[c2Len];
            byte[] c3 = new byte[C3_LEN];

            if (fromMode == CipherMode.C1C2C3)
            {
                Buffer.BlockCopy(cipher, 0,            c1, 0, fromC1Len);
                Buffer.BlockCopy(cipher, fromC1Len,    c2, 0, c2Len);
                Buffer.BlockCopy(cipher, fromC1Len + c2Len, c3, 0, C3_LEN);
            }
            else // C1C3C2
            {
                Buffer.BlockCopy(cipher, 0,             c1, 0, fromC1Len);
                Buffer.BlockCopy(cipher, fromC1Len,     c3, 0, C3_LEN);
                Buffer.BlockCopy(cipher, fromC1Len + C3_LEN, c2, 0, c2Len);
            }

            // C1 换算到目标格式
            byte[] c1Converted = ReEncodeC1(c1, toC1);

            // 再按目标模式拼接 C1/C2/C3 字段
            return Concat(c1Converted, c2, c3, toMode);
        }

        /// <summary>
        /// 将公钥（33 字节压缩 或 65 字节未压缩）在两种格式间转换。
        /// </summary>
        public static byte[] ChangePubKeyCompressMode(byte[] pubKeyBytes, bool compressed)
        {
            if (pubKeyBytes == null) throw new ArgumentException("公钥不能为 null");
            if (pubKeyBytes.Length != C1_COMPRESSED_LEN && pubKeyBytes.Length != C1_UNCOMPRESSED_LEN)
                throw new ArgumentException("公钥必须为 33（压缩）或 65（未压缩）字节");
            // Compressed output is 0x02 or 0x03, chosen by the parity of Y, followed by X;
            // uncompressed output is 0x04||X||Y.
            var pub = _curve.Curve.DecodePoint(pubKeyBytes);
            return pub.GetEncoded(compressed);
        }

        // ---------------------------------------------------------------
        // hex / byte 转换工具
        // ---------------------------------------------------------------

        public static string ToHex(byte[] data)
        {
            // A null array gives an empty string instead of throwing; the output is lowercase,
            // with two characters per byte.
            if (data == null) return "";
            var sb = new StringBuilder(data.Length * 2);
            for (int i = 0; i < data.Length; i++)
                sb.Append(data[i].ToString("x2"));
            return sb.ToString();
        }

        public static byte[] FromHex(string hex)
        {
            if (hex == null) throw new ArgumentNullException("hex");
            // Only surrounding whitespace is trimmed, and only one 0x or 0X prefix is removed, so
            // "0x0A1b" becomes {0x0A, 0x1B}. An empty string gives an empty array, and a pair that
            // is not hex makes Convert.ToByte throw.
            hex = hex.Trim();
            if (hex.Length >= 2 && hex[0] == '0' && (hex[1] == 'x' || hex[1] == 'X'))
                hex = hex.Substring(2);
            if (hex.Length % 2 != 0) throw new ArgumentException("hex 字符串长度必须为偶数");
            var result = new byte[hex.Length / 2];
            for (int i = 0; i < result.Length; i++)
                result[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return result;
        }
    }
}
