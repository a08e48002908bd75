/*
 * Builds a Rijndael algorithm whose key and IV are assembled from the bytes of a password and a
 * salt. It then uses a symmetric algorithm either to replace an XML element with an XML Encryption
 * EncryptedData element or to restore the element from one. The object returned by
 * CreateRijndaelAlgorithm can be passed as the algorithm to both EncryptXmlElement and
 * DecryptXmlElement. Decrypting needs the same key and IV that encrypted the element, so the same
 * password and salt must be supplied again.
 */
namespace App {
using System;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;

internal class RijndaelEncryptionHelper
{
  public RijndaelEncryptionHelper()
  {
  }

  /// <summary>
  /// Key and IV are each built by copying slices of the password and salt bytes into a fixed-size
  /// buffer, reversing two sub-ranges and then the whole buffer. Lengths and offsets come from
  /// ConstantTable, so the same password and salt always give the same key and IV. Array.Copy
  /// throws ArgumentException if the encoded password or salt is shorter than a copied range
  /// requires.
  /// </summary>
  public SymmetricAlgorithm CreateRijndaelAlgorithm(string password, string salt)
  {
    RijndaelManaged algorithm = new RijndaelManaged();
    byte[] buffer = new byte[ConstantTable.ReadInt(132)];
    // ASCII encoding turns each non-ASCII password character into '?', so passwords that differ
    // only in those characters produce the same key.
    byte[] passwordBytes = Encoding.ASCII.GetBytes(password);
    byte[] saltBytes = Encoding.UTF7.GetBytes(salt);
    Array.Copy(passwordBytes, ConstantTable.ReadInt(136), buffer, ConstantTable.ReadInt(140), ConstantTable.ReadInt(144));  
    Array.Copy(saltBytes, ConstantTable.ReadInt(148), buffer, ConstantTable.ReadInt(152), ConstantTable.ReadInt(156));  
    Array.Copy(passwordBytes, ConstantTable.ReadInt(160), buffer, ConstantTable.ReadInt(164), ConstantTable.ReadInt(168));  
    Array.Copy(saltBytes, ConstantTable.ReadInt(172), buffer, ConstantTable.ReadInt(176), ConstantTable.ReadInt(180));  
    Array.Reverse(buffer, ConstantTable.ReadInt(184), ConstantTable.ReadInt(188));
    Array.Reverse(buffer, ConstantTable.ReadInt(192), ConstantTable.ReadInt(196));
    Array.Reverse(buffer);
    // RijndaelManaged rejects a key whose length is not a valid Rijndael key size, so the buffer
    // length read above must match one.
    algorithm.Key = buffer;
    buffer = new byte[ConstantTable.ReadInt(200)];
    Array.Copy(passwordBytes, ConstantTable.ReadInt(204), buffer, ConstantTable.ReadInt(208), ConstantTable.ReadInt(212));  
    Array.Copy(passwordBytes, ConstantTable.ReadInt(216), buffer, ConstantTable.ReadInt(220), ConstantTable.ReadInt(224));  
    Array.Copy(saltBytes, ConstantTable.ReadInt(228), buffer, ConstantTable.ReadInt(232), ConstantTable.ReadInt(236));  
    Array.Reverse(buffer, ConstantTable.ReadInt(240), ConstantTable.ReadInt(244));
    Array.Reverse(buffer, ConstantTable.ReadInt(248), ConstantTable.ReadInt(252));
    Array.Reverse(buffer);
    // The IV buffer length must equal the block size, or the setter throws CryptographicException.
    algorithm.IV = buffer;
    return algorithm;
  }

  public void EncryptXmlElement(ref System.Xml.XmlElement element, System.Security.Cryptography.SymmetricAlgorithm algorithm)
  {
    if (element == null) {
      throw new ArgumentNullException(Strings.ReadString(164));
    }

    if (algorithm == null) {
      throw new ArgumentNullException(Strings.ReadString(179));
    }
    // The boolean selects whether only the element's content or the whole element is encrypted.
    // ReplaceElement below takes a flag of the same kind for what it replaces.
    byte[] encryptedElement = new EncryptedXml().EncryptData(element, algorithm, ConstantTable.ReadInt(256) != 0);
    EncryptedData encryptedData = new EncryptedData();
    encryptedData.Type = Strings.ReadString(186);
    string encryptionUrl = null;
    if (algorithm is System.Security.Cryptography.TripleDES) {
      encryptionUrl = Strings.ReadString(267);
    }
    else if (algorithm is System.Security.Cryptography.DES) {
      encryptionUrl = Strings.ReadString(360);
    }
    else if (algorithm is System.Security.Cryptography.Rijndael) {
      int keySize = algorithm.KeySize;
      if (keySize == ConstantTable.ReadInt(260)) {
        encryptionUrl = Strings.ReadString(441);
      }
      else if (keySize == ConstantTable.ReadInt(264)) {
        encryptionUrl = Strings.ReadString(528);
      }
      else if (keySize == ConstantTable.ReadInt(268)) {
        encryptionUrl = Strings.ReadString(615);
      }
    }
    else {
      throw new CryptographicException(Strings.ReadString(702));
    }
    encryptedData.EncryptionMethod = new EncryptionMethod(encryptionUrl);
    // EncryptData places the IV ahead of the ciphertext for non-ECB modes, and DecryptData reads
    // it back from there.
    encryptedData.CipherData.CipherValue = encryptedElement;
    EncryptedXml.ReplaceElement(element, encryptedData, ConstantTable.ReadInt(272) != 0);
  }

  /// <summary>
  /// Parses the EncryptedData element, decrypts its cipher value with the given algorithm and
  /// replaces the element in its document with the XML parsed from the decrypted bytes.
  /// </summary>
  public void DecryptXmlElement(System.Xml.XmlElement encryptedElement, System.Security.Cryptography.SymmetricAlgorithm algorithm)
  {
    if (encryptedElement == null) {
      throw new ArgumentNullException(Strings.ReadString(823));
    }

    EncryptedData encryptedData = new EncryptedData();
    encryptedData.LoadXml(encryptedElement);
    EncryptedXml encryptedXml = new EncryptedXml();
    byte[] decryptedData = encryptedXml.DecryptData(encryptedData, algorithm);
    encryptedXml.ReplaceData(encryptedElement, decryptedData);
  }
}
}
