using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LormeNix.Foundation.Utilities.Security
{
  /// <summary>
  /// Represents a cryptography object used to encrypt and decrypt strings.
  /// </summary>
  public sealed class StringEncryptor : IDisposable
  {
    private static readonly StringEncryptor _instance;
    private static readonly byte[] _default128BitKey;
    private static readonly byte[] _default64BitIV;

    private readonly RC2CryptoServiceProvider _cryptoServiceProvider = new RC2CryptoServiceProvider();
    private ICryptoTransform _encryptor;
    private ICryptoTransform _decryptor;
    private bool _disposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="StringEncryptor"/> class with a randomly generated encryption key and initialization vector.
    /// </summary>
    public StringEncryptor()
    {
      // Overridden for documentation purposes.
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StringEncryptor"/> class.
    /// </summary>
    /// <param name="key">The encryption key.</param>
    /// <param name="IV">The initialization vector (IV).</param>
    /// <exception cref="ArgumentNullException"><paramref name="key"/> is <see langword="null"/>.</exception>
    /// <exception cref="ArgumentException"><paramref name="key"/> must be between 5 and 16 bytes long.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="IV"/> is <see langword="null"/>.</exception>
    /// <exception cref="ArgumentException"><paramref name="IV"/> must be 8 bytes long.</exception>
    public StringEncryptor(byte[] key, byte[] IV)
    {
      if (key == null)
      {
        throw new ArgumentNullException(nameof(key));
      }

      if (IV == null)
      {
        throw new ArgumentNullException(nameof(IV));
      }

      if ((key.Length < 5) || (key.Length > 16))
      {
        throw new ArgumentException("The encryption key must be between 5 and 16 bytes long", nameof(key));
      }

      if (IV.Length != 8)
      {
        throw new ArgumentException("The initialization vector must be 8 bytes long", nameof(IV));
      }

      _cryptoServiceProvider.BlockSize = IV.Length * 8;
      _cryptoServiceProvider.KeySize = key.Length * 8;
      _cryptoServiceProvider.Key = key;
      _cryptoServiceProvider.IV = IV;
    }

    static StringEncryptor()
    {
      // Placeholder values; supply the real default key and initialization vector.
      _default128BitKey = new byte[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 };
      _default64BitIV = new byte[] { 0, 1, 2, 3, 4, 5, 6, 7 };
      _instance = new StringEncryptor(_default128BitKey, _default64BitIV);
    }

    #region Properties

    /// <summary>
    /// Gets an instance of the string encryption class implementing the default key and initialization vector.
    /// </summary>
    public static StringEncryptor Instance => _instance;

    /// <summary>
    /// Gets a cryptographic object that performs a symmetric encryption operation.
    /// </summary>
    private ICryptoTransform Encryptor
    {
      get
      {
        lock (_cryptoServiceProvider)
        {
          // A transform that cannot be reused (Mono's keeps its chaining state) is made anew for each use.
          if (_encryptor == null || !_encryptor.CanReuseTransform)
          {
            _encryptor = _cryptoServiceProvider.CreateEncryptor();
          }
        }

        return _encryptor;
      }
    }

    /// <summary>
    /// Gets a cryptographic object that performs a symmetric decryption operation.
    /// </summary>
    private ICryptoTransform Decryptor
    {
      get
      {
        lock (_cryptoServiceProvider)
        {
          // A transform that cannot be reused (Mono's keeps its chaining state) is made anew for each use.
          if (_decryptor == null || !_decryptor.CanReuseTransform)
          {
            _decryptor = _cryptoServiceProvider.CreateDecryptor();
          }
        }

        return _decryptor;
      }
    }

    #endregion

    #region Encryption/Decryption

    /// <summary>
    /// Encrypts the given string using the encryption key.
    /// </summary>
    /// <param name="s">The string to encrypt.</param>
    /// <returns>The string as an array of bytes.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="s"/> is <c>null</c>.</exception>
    public byte[] Encrypt(string s)
    {
      if (s == null)
      {
        throw new ArgumentNullException(nameof(s));
      }

      if (s.Length > 0)
      {
        lock (_cryptoServiceProvider)
        {
          using (MemoryStream ms = new MemoryStream())
          using (CryptoStream cs = new CryptoStream(ms, Encryptor, CryptoStreamMode.Write))
          {
            byte[] data = Encoding.UTF8.GetBytes(s);

            cs.Write(data, 0, data.Length);
            cs.FlushFinalBlock();

            return ms.ToArray();
          }
        }
      }

      return new byte[0];
    }

    /// <summary>
    /// Decrypts the given byte array using the encryption key.
    /// </summary>
    /// <param name="data">The array of bytes to decrypt.</param>
    /// <returns>The byte array as a string.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="data"/> is <c>null</c>.</exception>
    public string Decrypt(byte[] data)
    {
      if (data == null)
      {
        throw new ArgumentNullException(nameof(data));
      }

      if (data.Length > 0)
      {
        lock (_cryptoServiceProvider)
        {
          using (var ms = new MemoryStream(data))
          using (var cs = new CryptoStream(ms, Decryptor, CryptoStreamMode.Read))
          using (var srDecrypt = new StreamReader(cs))
          {
            return srDecrypt.ReadToEnd();
          }
        }
      }

      return string.Empty;
    }

    #endregion

    /// <summary>
    /// Disposes any instances of <see cref="ICryptoTransform"/>.
    /// </summary>
    public void Dispose()
    {
      if (this != _instance)
      {
        lock (_cryptoServiceProvider)
        {
          if (!_disposed)
          {
            _decryptor?.Dispose();
            _encryptor?.Dispose();
            _cryptoServiceProvider.Dispose();
            _disposed = true;
          }
        }
      }
    }
  }
}
