/*
 * Tests Sm2Util and Sm2Curve directly, without the form. The tests cover the curve setup, private
 * key length when the key has a leading zero byte, rejection of bad hex and wrong input lengths,
 * and failure when the ciphertext order is mismatched.
 */
using System;
using System.Linq;
using Org.BouncyCastle.Crypto;
using Sm2Tool;
using Xunit;

namespace Sm2Tool.Tests
{
    public class Sm2UtilTests
    {
        [Fact]
        public void ManualCurveMatchesTheStandardOne()
        {
            Assert.True(Sm2Curve.VerifyManualMatchesStandard());
        }

        [Fact]
        public void PrivateKeysAreAlways32BytesEvenWithALeadingZero()
        {
            // About one D in 256 is below 2^248; in 3000 pairs one is all but certain.
            var pairs = Enumerable.Range(0, 3000).Select(i => Sm2Util.GenerateKeyPair()).ToList();
            Assert.All(pairs, kp => Assert.Equal(32, kp.PrivateKey.Length));

            // First throws if no key with a zero first byte turned up, so that rare case also
            // fails the test.
            var shortD = pairs.First(kp => kp.PrivateKey[0] == 0);
            byte[] msg = { 42 };
            // Round-tripping with that key shows the zero-padded 32-byte form is still accepted.
            Assert.Equal(msg, Sm2Util.Decrypt(shortD.PrivateKey, Sm2Util.Encrypt(shortD.PublicKey, msg)));
        }

        [Fact]
        public void MalformedHexAndWrongLengthsAreRejected()
        {
            // Surrounding spaces, a 0x prefix and mixed case are all accepted, but an odd digit
            // count is rejected.
            Assert.Equal(new byte[] { 0x0a, 0xff }, Sm2Util.FromHex(" 0x0aFF "));
            Assert.Throws<ArgumentException>(() => Sm2Util.FromHex("abc"));

            var kp = Sm2Util.GenerateKeyPair();
            byte[] cipher = Sm2Util.Encrypt(kp.PublicKey, new byte[] { 1 });
            // Each call is given a key or signature of the wrong length: 64 bytes for the public
            // key, 31 for the private key and 63 for the raw signature.
            Assert.Throws<ArgumentException>(() => Sm2Util.Encrypt(new byte[64], new byte[] { 1 }));
            Assert.Throws<ArgumentException>(() => Sm2Util.Decrypt(new byte[31], cipher));
            Assert.Throws<ArgumentException>(() => Sm2Util.PlainSignatureToDer(new byte[63]));
        }

        [Fact]
        public void CiphertextDecryptedWithTheWrongOrderFails()
        {
            var kp = Sm2Util.GenerateKeyPair();
            byte[] cipher = Sm2Util.Encrypt(kp.PublicKey, new byte[] { 1, 2, 3 }, Sm2Util.CipherMode.C1C3C2);
            // Reading C1C3C2 data as C1C2C3 makes decryption fail with an exception instead of
            // returning wrong plaintext.
            Assert.Throws<InvalidCipherTextException>(
                () => Sm2Util.Decrypt(kp.PrivateKey, cipher, Sm2Util.CipherMode.C1C2C3));
        }
    }
}
