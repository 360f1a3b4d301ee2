/*
 * Builds the SM2 sm2p256v1 domain parameters in one of two ways: by hand from the hex constants on
 * a prime-field curve, or by looking up the named curve in BouncyCastle's GM table. Both factories
 * go through one private constructor, which also assembles the ECDomainParameters used later for
 * key generation, encryption and signing. VerifyManualMatchesStandard builds both versions and
 * compares their order, cofactor and base point encoding.
 */
using System;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Math.EC;

namespace Sm2Tool
{
    /// <summary>
    /// SM2 256 位曲线参数（手工构造，与 BouncyCastle 1.8 兼容）。
    /// 也可用 CreateStandard() 通过 GMNamedCurves.GetByName("sm2p256v1") 取得官方常量，
    /// 用于校验手工参数。
    /// </summary>
    public sealed class Sm2Curve
    {
        // SM2 推荐曲线参数 sm2p256v1（GB/T 32918 / X9.62）
        private const string HEX_P  = "FFFFFFFEFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF00000000FFFFFFFFFFFFFFFF";
        private const string HEX_A  = "FFFFFFFEFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF00000000FFFFFFFFFFFFFFFC";
        private const string HEX_B  = "28E9FA9E9D9F5E344D5A9E4BCF6509A7F39789F515AB8F92DDBCBD414D940E93";
        private const string HEX_N  = "FFFFFFFEFFFFFFFFFFFFFFFFFFFFFFFF7203DF6B21C6052B53BBF40939D54123";
        private const string HEX_GX = "32C4AE2C1F1981195F9904466A39C9948FE30BBFF2660BE1715A4589334C74C7";
        private const string HEX_GY = "BC3736A2F4F6779C59BDCEE36B692153D0A9877CC62A474002DF32E52139F0A0";

        public readonly ECCurve    Curve;
        public readonly ECPoint    G;
        public readonly BigInteger N;
        public readonly BigInteger H;
        /// <summary>
        /// Holds the curve, base point, order and cofactor together. It is built once in the
        /// constructor, so the public fields and Domain always describe the same curve.
        /// </summary>
        public readonly ECDomainParameters Domain;

        private Sm2Curve(ECCurve curve, ECPoint g, BigInteger n, BigInteger h)
        {
            Curve = curve; G = g; N = n; H = h;
            // ECDomainParameters 4 参构造
            Domain = new ECDomainParameters(curve, g, n, h);
        }

        public static Sm2Curve CreateStandard()
        {
            var x9 = GMNamedCurves.GetByName("sm2p256v1");
            return new Sm2Curve(x9.Curve, x9.G, x9.N, x9.H);
        }

        /// <summary>
        /// 用 BouncyCastle 1.8 支持的构造方式手工创建 SM2 曲线
        /// </summary>
        public static Sm2Curve CreateManual()
        {
            var P  = new BigInteger(HEX_P,  16);
            var A  = new BigInteger(HEX_A,  16);
            var B  = new BigInteger(HEX_B,  16);
            var N  = new BigInteger(HEX_N,  16);
            var Gx = new BigInteger(HEX_GX, 16);
            var Gy = new BigInteger(HEX_GY, 16);
            // SM2 has cofactor 1, so the number of points on the curve equals N.
            var H  = BigInteger.One;

            // Passing N and H to FpCurve stores the order and cofactor on the curve object itself,
            // and not only in the domain parameters.
            var curve = new FpCurve(P, A, B, N, H);
            var g     = curve.CreatePoint(Gx, Gy);
            return new Sm2Curve(curve, g, N, H);
        }

        /// <summary>
        /// 校验：手工构造的曲线参数（N/H/G）是否与官方 GMNamedCurves 一致。
        /// </summary>
        public static bool VerifyManualMatchesStandard()
        {
            var manual  = CreateManual();
            var standard = CreateStandard();

            // The field prime and coefficients P, A, B are not compared here; only N, H and G are
            // checked.
            if (!manual.N.Equals(standard.N)) return false;
            if (!manual.H.Equals(standard.H)) return false;
            // G 点比较
            byte[] gm = manual.G.GetEncoded(false);
            byte[] gs = standard.G.GetEncoded(false);
            if (gm.Length != gs.Length) return false;
            for (int i = 0; i < gm.Length; i++) if (gm[i] != gs[i]) return false;
            return true;
        }
    }
}
