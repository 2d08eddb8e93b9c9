// Stand-in for the outside SNMP library: the SNMPv3 user-based security model (RFC 3414, RFC 3826).
// Authentication: password-to-key (1 MB expansion), key localisation with the engine ID and
// HMAC-MD5-96 / HMAC-SHA1-96. Privacy: DES-CBC, 3DES-EDE-CBC and AES-128/192/256-CFB with keys localised
// from the privacy password with the authentication hash; a key longer than the hash is extended as the
// 3DES draft (draft-reeder-snmpv3-usm-3desede) says, for AES-192/256 too, as snmpsim's AES192/AES256 and
// net-snmp's AES-192-C/AES-256-C do (not the Blumenthal draft's extension of snmpsim's AES192BLMT/
// AES256BLMT and net-snmp's AES-192/AES-256). The default providers give no authentication / no privacy.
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
    public class DESPrivacyProvider : IPrivacyProvider
    {
        private readonly byte[] _password;
        private readonly int _keyBytes;
        private static int _salt = RandomNumberGenerator.GetInt32(int.MaxValue);

        public DESPrivacyProvider(OctetString password, IAuthenticationProvider auth) : this(password, auth, 8) { }

        protected DESPrivacyProvider(OctetString password, IAuthenticationProvider auth, int keyBytes)
        {
            _password = password.Raw;
            _keyBytes = keyBytes;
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
            using SymmetricAlgorithm des = Create(engineId);
            return des.EncryptCbc(padded, Iv(engineId, privacyParameters), PaddingMode.None);
        }

        public byte[] Decrypt(byte[] data, byte[] engineId, int engineBoots, int engineTime, byte[] privacyParameters)
        {
            if (data.Length % 8 != 0 || privacyParameters.Length != 8)
            {
                throw new SnmpException("Bad DES-encrypted data");
            }
            using SymmetricAlgorithm des = Create(engineId);
            return des.DecryptCbc(data, Iv(engineId, privacyParameters), PaddingMode.None);
        }

        private SymmetricAlgorithm Create(byte[] engineId)
        {
            SymmetricAlgorithm des = _keyBytes == 8 ? DES.Create() : TripleDES.Create();
            des.Key = PrivacyKey.Localise(AuthenticationProvider, _password, engineId, _keyBytes + 8).Take(_keyBytes).ToArray();
            return des;
        }

        private byte[] Iv(byte[] engineId, byte[] salt)
        {
            byte[] preIv = PrivacyKey.Localise(AuthenticationProvider, _password, engineId, _keyBytes + 8).Skip(_keyBytes).Take(8).ToArray();
            return preIv.Select((b, i) => (byte)(b ^ salt[i])).ToArray();
        }
    }

    /// <summary>CBC-3DES-EDE (draft-reeder-snmpv3-usm-3desede): a 24-byte key, then the 8-byte pre-IV.</summary>
    public sealed class TripleDESPrivacyProvider : DESPrivacyProvider
    {
        public TripleDESPrivacyProvider(OctetString password, IAuthenticationProvider auth) : base(password, auth, 24) { }
    }

    /// <summary>CFB128-AES-128 (RFC 3826).</summary>
    public class AESPrivacyProvider : IPrivacyProvider
    {
        private readonly byte[] _password;
        private readonly int _keyBytes;
        private static long _salt = RandomNumberGenerator.GetInt32(int.MaxValue);

        public AESPrivacyProvider(OctetString password, IAuthenticationProvider auth) : this(password, auth, 16) { }

        protected AESPrivacyProvider(OctetString password, IAuthenticationProvider auth, int keyBytes)
        {
            _password = password.Raw;
            _keyBytes = keyBytes;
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
            aes.Key = PrivacyKey.Localise(AuthenticationProvider, _password, engineId, _keyBytes);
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

    /// <summary>CFB128-AES-192, the same as AES-128 with a 24-byte key.</summary>
    public sealed class AES192PrivacyProvider : AESPrivacyProvider
    {
        public AES192PrivacyProvider(OctetString password, IAuthenticationProvider auth) : base(password, auth, 24) { }
    }

    /// <summary>CFB128-AES-256, the same as AES-128 with a 32-byte key.</summary>
    public sealed class AES256PrivacyProvider : AESPrivacyProvider
    {
        public AES256PrivacyProvider(OctetString password, IAuthenticationProvider auth) : base(password, auth, 32) { }
    }

    internal static class PrivacyKey
    {
        /// <summary>
        /// The first <paramref name="length"/> bytes of the privacy key localised to an engine. While
        /// the key is shorter, the key so far is taken as a password, turned into a key, localised and
        /// appended (draft-reeder-snmpv3-usm-3desede §2.1).
        /// </summary>
        public static byte[] Localise(IAuthenticationProvider auth, byte[] password, byte[] engineId, int length)
        {
            byte[] key = auth.PasswordToKey(password, engineId);
            while (key.Length != 0 && key.Length < length)
            {
                key = key.Concat(auth.PasswordToKey(key, engineId)).ToArray();
            }
            return key.Take(length).ToArray();
        }
    }
}
