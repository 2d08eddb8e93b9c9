// Stand-in for the outside SNMP library: the SNMPv3 user-based security model (RFC 3414, RFC 3826).
// Authentication: password-to-key (1 MB expansion), key localisation with the engine ID and
// HMAC-MD5-96 / HMAC-SHA1-96. Privacy: DES-CBC and AES-128-CFB with keys localised from the privacy
// password with the authentication hash. The default providers give no authentication / no privacy.
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace JalvaTec.Core.Net.Protocols.SNMP.SnmpV3.Security
{
    public interface IAuthenticationProvider
    {
        /// <summary>The password-derived key localised to an engine (RFC 3414 A.2).</summary>
        byte[] PasswordToKey(byte[] password, byte[] engineId);

        /// <summary>The 12-byte HMAC-96 of a whole message whose authentication parameters are zero.</summary>
        byte[] ComputeHash(byte[] message, byte[] engineId);
    }

    public interface IPrivacyProvider
    {
        IAuthenticationProvider AuthenticationProvider { get; }

        /// <summary>Encrypts a scoped PDU; <paramref name="privacyParameters"/> receives the salt to send.</summary>
        byte[] Encrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters);

        byte[] Decrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters);
    }

    public sealed class DefaultAuthenticationProvider : IAuthenticationProvider
    {
        public static DefaultAuthenticationProvider Instance { get; } = new DefaultAuthenticationProvider();

        private DefaultAuthenticationProvider() { }

        public byte[] PasswordToKey(byte[] password, byte[] engineId) => Array.Empty<byte>();

        public byte[] ComputeHash(byte[] message, byte[] engineId) => Array.Empty<byte>();
    }

    public abstract class HashAuthenticationProvider : IAuthenticationProvider
    {
        private readonly byte[] _password;
        private readonly ConcurrentDictionary<string, byte[]> _keys = new ConcurrentDictionary<string, byte[]>();

        protected HashAuthenticationProvider(OctetString password)
        {
            _password = password.Raw;
        }

        protected abstract HashAlgorithm CreateHash();

        protected abstract HMAC CreateHmac(byte[] key);

        public byte[] PasswordToKey(byte[] password, byte[] engineId)
        {
            string cacheKey = Convert.ToHexString(password) + "/" + Convert.ToHexString(engineId);
            return _keys.GetOrAdd(cacheKey, _ =>
            {
                if (password.Length == 0)
                {
                    throw new SnmpException("Empty SNMPv3 password");
                }
                using HashAlgorithm hash = CreateHash();
                var expanded = new byte[1048576];
                for (int i = 0; i < expanded.Length; i++)
                {
                    expanded[i] = password[i % password.Length];
                }
                byte[] ku = hash.ComputeHash(expanded);
                return hash.ComputeHash(ku.Concat(engineId).Concat(ku).ToArray());
            });
        }

        public byte[] ComputeHash(byte[] message, byte[] engineId)
        {
            using HMAC hmac = CreateHmac(PasswordToKey(_password, engineId));
            return hmac.ComputeHash(message).Take(12).ToArray();
        }
    }

    public sealed class MD5AuthenticationProvider : HashAuthenticationProvider
    {
        public MD5AuthenticationProvider(OctetString password) : base(password) { }

        protected override HashAlgorithm CreateHash() => MD5.Create();

        protected override HMAC CreateHmac(byte[] key) => new HMACMD5(key);
    }

    public sealed class SHA1AuthenticationProvider : HashAuthenticationProvider
    {
        public SHA1AuthenticationProvider(OctetString password) : base(password) { }

        protected override HashAlgorithm CreateHash() => SHA1.Create();

        protected override HMAC CreateHmac(byte[] key) => new HMACSHA1(key);
    }

    public sealed class DefaultPrivacyProvider : IPrivacyProvider
    {
        public DefaultPrivacyProvider(IAuthenticationProvider auth)
        {
            AuthenticationProvider = auth;
        }

        public IAuthenticationProvider AuthenticationProvider { get; }

        public byte[] Encrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters)
        {
            privacyParameters = Array.Empty<byte>();
            return data;
        }

        public byte[] Decrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters) => data;
    }

    /// <summary>CBC-DES (RFC 3414 §8).</summary>
    public sealed class DESPrivacyProvider : IPrivacyProvider
    {
        private readonly byte[] _password;
        private static int _salt = RandomNumberGenerator.GetInt32(int.MaxValue);

        public DESPrivacyProvider(OctetString password, IAuthenticationProvider auth)
        {
            _password = password.Raw;
            AuthenticationProvider = auth;
        }

        public IAuthenticationProvider AuthenticationProvider { get; }

        public byte[] Encrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters)
        {
            privacyParameters = new byte[8];
            BinaryPrimitives.WriteInt32BigEndian(privacyParameters, engineBoots);
            BinaryPrimitives.WriteInt32BigEndian(privacyParameters.AsSpan(4), Interlocked.Increment(ref _salt));
            var padded = new byte[(data.Length + 7) / 8 * 8];
            data.CopyTo(padded, 0);
            using DES des = Create(engineId);
            return des.EncryptCbc(padded, Iv(engineId, privacyParameters), PaddingMode.None);
        }

        public byte[] Decrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters)
        {
            if (data.Length % 8 != 0 || privacyParameters.Length != 8)
            {
                throw new SnmpException("Bad DES-encrypted data");
            }
            using DES des = Create(engineId);
            return des.DecryptCbc(data, Iv(engineId, privacyParameters), PaddingMode.None);
        }

        private DES Create(byte[] engineId)
        {
            DES des = DES.Create();
            des.Key = AuthenticationProvider.PasswordToKey(_password, engineId).Take(8).ToArray();
            return des;
        }

        private byte[] Iv(byte[] engineId, byte[] salt)
        {
            byte[] preIv = AuthenticationProvider.PasswordToKey(_password, engineId).Skip(8).Take(8).ToArray();
            return preIv.Select((b, i) => (byte)(b ^ salt[i])).ToArray();
        }
    }

    /// <summary>CFB128-AES-128 (RFC 3826).</summary>
    public sealed class AESPrivacyProvider : IPrivacyProvider
    {
        private readonly byte[] _password;
        private static long _salt = RandomNumberGenerator.GetInt32(int.MaxValue);

        public AESPrivacyProvider(OctetString password, IAuthenticationProvider auth)
        {
            _password = password.Raw;
            AuthenticationProvider = auth;
        }

        public IAuthenticationProvider AuthenticationProvider { get; }

        public byte[] Encrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, out byte[] privacyParameters)
        {
            privacyParameters = new byte[8];
            BinaryPrimitives.WriteInt64BigEndian(privacyParameters, Interlocked.Increment(ref _salt));
            return Cfb(data, engineId, engineBoots, engineTime, privacyParameters, true);
        }

        public byte[] Decrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters)
        {
            if (privacyParameters.Length != 8)
            {
                throw new SnmpException("Bad AES privacy parameters");
            }
            return Cfb(data, engineId, engineBoots, engineTime, privacyParameters, false);
        }

        /// <summary>CFB with 128-bit feedback, done over ECB so that any length works.</summary>
        private byte[] Cfb(byte[] data, byte[] engineId, int engineBoots, int engineTime, byte[] salt, bool encrypt)
        {
            var iv = new byte[16];
            BinaryPrimitives.WriteInt32BigEndian(iv, engineBoots);
            BinaryPrimitives.WriteInt32BigEndian(iv.AsSpan(4), engineTime);
            salt.CopyTo(iv, 8);

            using Aes aes = Aes.Create();
            aes.Key = AuthenticationProvider.PasswordToKey(_password, engineId).Take(16).ToArray();
            var result = new byte[data.Length];
            byte[] feedback = iv;
            for (int offset = 0; offset < data.Length; offset += 16)
            {
                byte[] stream = aes.EncryptEcb(feedback, PaddingMode.None);
                int count = Math.Min(16, data.Length - offset);
                for (int i = 0; i < count; i++)
                {
                    result[offset + i] = (byte)(data[offset + i] ^ stream[i]);
                }
                feedback = (encrypt ? result : data).AsSpan(offset, count).ToArray();
                if (feedback.Length < 16)
                {
                    break;
                }
            }
            return result;
        }
    }
}
