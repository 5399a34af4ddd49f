/*
 * Provides symmetric encryption helpers. Each turns a caller's text key into fixed-length key
 * bytes and runs strings, streams or whole files through DES or Rijndael; a separate XOR-and-hex
 * text scheme sits alongside. The string methods UTF-8 encode the text, push it through a
 * CryptoStream that writes into a MemoryStream, and Base64 the result. The matching decrypt
 * methods reverse those steps with the same key derivation and IV fields. The file methods open
 * both files via OpenFile, process the whole input in memory through the stream methods, then copy
 * the buffer out; the VB methods share fnGarble, which both hides and restores text.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.IO;
using System.Text;


namespace Bralerio.Shared
{
	internal class Security
	{
		/// <summary>
		/// 16-byte IV used by every Rijndael method, one block of RijndaelManaged's default 128-bit
		/// block size. Encryption and decryption must share it, so changing these bytes leaves
		/// earlier output undecryptable.
		/// </summary>
		private byte[] VECTOR_IV_256 = new byte[16] {119, 1, 31, 192, 232, 241, 57, 145, 120, 60, 57, 141, 114, 135, 139, 182};
		/// <summary>
		/// Appended to every Rijndael key before truncation to 24 characters, so a short or empty
		/// caller key still yields 24 characters as long as this string has at least 24.
		/// </summary>
		private string SEED_KEY_BASE = "REPLACE_WITH_SEED_KEY_24"; //24 careacters for Rijndaelkey in encrypt 256
		/// <summary>
		/// 8-byte IV for the DES methods, one DES block long; Encrypt and Decrypt must both use it.
		/// </summary>
		private byte[] VECTOR_IV_64 = new byte[8] {0xAA, 0xBB, 0xCC, 0xDD, 0xEE, 0xFF, 0x12, 0x78};
		
		internal Security()
		{
		}


		/// <summary>
		/// Builds the Rijndael key: trim and upper-case the caller key, append SEED_KEY_BASE, keep
		/// the first 24 characters. For example " abc " becomes "ABC" followed by the first 21 seed
		/// characters. Keys differing only in case or surrounding spaces give the same bytes,
		/// characters past the 24th are ignored, and a null key throws at Trim.
		/// </summary>
		private byte[] GetByteKeys256(string strKey) 
		{		
			UTF8Encoding objUTF8ENcoding = null;
			byte[] arrBytesKey = null;
			
			try
			{
				objUTF8ENcoding = new UTF8Encoding();
				strKey = strKey.Trim().ToUpper();
				//SEED_KEY_BASE will be always considered as padding part
				strKey +=  SEED_KEY_BASE;
				strKey = strKey.Substring(0, 24);
				// 24 characters give 24 bytes only when all are ASCII; Rijndael accepts 16, 24 or
				// 32 byte keys, so another length makes CreateEncryptor or CreateDecryptor throw.
				arrBytesKey = objUTF8ENcoding.GetBytes(strKey);
				return arrBytesKey; 			
			}
			catch
			{
				throw;
			}
			finally
			{
				objUTF8ENcoding = null;
			}
		}

		/// <summary>
		/// Builds the 8-byte DES key: trimmed and upper-cased, then padded with spaces or cut to 8
		/// characters, so "abc" becomes "ABC" plus five spaces and "abcdefghij" becomes "ABCDEFGH".
		/// </summary>
		private byte[] GetByteKeys64(string strKey)
		{
			UTF8Encoding objUTF8ENcoding = null;
			byte[] arrBytesKey = null;
			
			try
			{
				objUTF8ENcoding = new UTF8Encoding();
				strKey = strKey.Trim().ToUpper();
				strKey = strKey.PadRight(8, ' '); //To make the key as 8 characters
				strKey = strKey.Substring(0, 8); //This is done to restrict the varying key length to 8 
				arrBytesKey = objUTF8ENcoding.GetBytes(strKey);
				return arrBytesKey; 			
			}
			catch
			{
				throw;
			}
			finally
			{
				objUTF8ENcoding = null;
			}
		}

		/// <summary>
		/// Forwards unchanged to Encrypt, the DES path; Decrypt64 likewise forwards to Decrypt.
		/// </summary>
		internal string Encrypt64(string strKey, string strString)
		{
			try
			{
				return Encrypt(strKey, strString);
			}
			catch
			{
				throw;
			}						
		}

		internal string Decrypt64(string strKey, string strString)
		{
			try
			{
				return Decrypt(strKey, strString);
			}
			catch
			{
				throw;
			}						
		}


		/// <summary>
		/// DES-encrypts the UTF-8 bytes of strString with the 8-byte derived key and VECTOR_IV_64,
		/// returning Base64 text that Decrypt with the same key reverses.
		/// </summary>
		internal string Encrypt(string strKey, string strString) 
		{					
			UTF8Encoding objUTF8ENcoding = null;
			byte[] arrBytesKey = null, arrBytesClearText = null; 
			MemoryStream objMemoryStream = null;
			CryptoStream objCryptoStream = null;
			SymmetricAlgorithm objSymmetricAlgorithm = null;
			string strEncriptedValue="";
			
			try
			{

				//8 bytes keys must be used for DES encryption
				arrBytesKey = GetByteKeys64(strKey);	
			
				objUTF8ENcoding = new UTF8Encoding();
				//get the bytes for the string using UTF encoding			  
				arrBytesClearText = objUTF8ENcoding.GetBytes(strString);

				//prepare the stream for the output
				objMemoryStream = new MemoryStream();
				
				//instantiate the cryptography service provider which is to be used
				objSymmetricAlgorithm = new DESCryptoServiceProvider();
			
				//prepare the stream
				objCryptoStream = new CryptoStream(objMemoryStream, objSymmetricAlgorithm.CreateEncryptor(arrBytesKey, VECTOR_IV_64), CryptoStreamMode.Write);
				
				//write the bytes into the stream
				objCryptoStream.Write(arrBytesClearText, 0, arrBytesClearText.Length);
				// Writes the final padded block; without it the last partial block would be
				// missing from the MemoryStream and decryption would fail.
				objCryptoStream.FlushFinalBlock();
				
				//read back the encrypted content
				strEncriptedValue = Convert.ToBase64String(objMemoryStream.ToArray());

				return strEncriptedValue;            
			} 
			catch 
			{			
				throw;
			} 
			finally 
			{
				objUTF8ENcoding = null;
				arrBytesKey = null;
				arrBytesClearText = null; 
				objMemoryStream = null;
				objSymmetricAlgorithm = null;
				objCryptoStream = null;
			}
		}
		

		/// <summary>
		/// Reverses Encrypt: Base64-decodes, DES-decrypts into a MemoryStream and UTF-8 decodes.
		/// Invalid Base64 throws FormatException, and a wrong key usually surfaces as a
		/// CryptographicException at FlushFinalBlock when the padding does not check out. All
		/// errors are rethrown unchanged.
		/// </summary>
		internal string Decrypt(string strKey, string strString) 
		{
			UTF8Encoding objUTF8ENcoding = null;
			byte[] arrBytesKey = null;
			byte[] arrBytesClearText = null;                
			MemoryStream objMemoryStream = null;
			string strClearText="";
			SymmetricAlgorithm objSymmetricAlgorithm = null;
			CryptoStream objCryptoStream = null;
			
			try 
			{
				//8 bytes keys must be used for DES decryption
				arrBytesKey = GetByteKeys64(strKey);
					
				objUTF8ENcoding = new UTF8Encoding();

				//get the encrypted content
				arrBytesClearText = Convert.FromBase64String(strString);

				//prepare the stream using the buffer retrived from above
				objMemoryStream = new MemoryStream();

				objSymmetricAlgorithm = new DESCryptoServiceProvider();
				
				//create a crypto stream
				objCryptoStream = new CryptoStream(objMemoryStream, objSymmetricAlgorithm.CreateDecryptor(arrBytesKey, VECTOR_IV_64), CryptoStreamMode.Write);

				//write the bytes into the stream
				objCryptoStream.Write(arrBytesClearText, 0, arrBytesClearText.Length);

				//This will the data, if any remaining in the buffer will be flushed into the stream
				objCryptoStream.FlushFinalBlock();

				//now get the decrypted string
				strClearText = objUTF8ENcoding.GetString(objMemoryStream.ToArray());

				return strClearText;
			} 
			catch 
			{			
				throw;
			} 
			finally 
			{
				objUTF8ENcoding = null;
				arrBytesKey = null;			
				arrBytesClearText = null;                
				objMemoryStream = null;
				objSymmetricAlgorithm = null;
				objCryptoStream = null;
			}
		}

		/// <summary>
		/// Same flow as Encrypt but with RijndaelManaged, the 24-byte key from GetByteKeys256 and
		/// VECTOR_IV_256; its output must be read back with Decrypt256, not Decrypt.
		/// </summary>
		internal string Encrypt256(string strKey, string strString) 
		{
			UTF8Encoding objUTF8ENcoding = null;
			byte[] arrBytesKey = null, arrBytesClearText = null; 
			MemoryStream objMemoryStream = null;
			CryptoStream objCryptoStream = null;
			string strEncriptedValue="";
			SymmetricAlgorithm objSymmetricAlgorithm = null;
			
			try
			{

				//24 bytes key is used with the Rijndael algorithm
				arrBytesKey = GetByteKeys256(strKey);
				objUTF8ENcoding = new UTF8Encoding();
				arrBytesClearText = objUTF8ENcoding.GetBytes(strString);
			    objMemoryStream = new MemoryStream();				
				
				objSymmetricAlgorithm = new RijndaelManaged();	
				objCryptoStream = new CryptoStream(objMemoryStream, objSymmetricAlgorithm.CreateEncryptor(arrBytesKey, VECTOR_IV_256), CryptoStreamMode.Write);

				objCryptoStream.Write(arrBytesClearText, 0, arrBytesClearText.Length);
				objCryptoStream.FlushFinalBlock();
				strEncriptedValue = Convert.ToBase64String(objMemoryStream.ToArray());
				return strEncriptedValue;            
			} 
			catch 
			{			
				throw;
			} 
			finally 
			{
				objUTF8ENcoding = null;
				arrBytesKey = null;
				arrBytesClearText = null; 
				objMemoryStream = null;
				objSymmetricAlgorithm = null;
				objCryptoStream = null;
			}
		}


		/// <summary>
		/// Inverse of Encrypt256; the local named strEncriptedValue holds the decrypted plain text.
		/// </summary>
		internal string Decrypt256(string strKey, string strString) 
		{
			UTF8Encoding objUTF8ENcoding = null;
			byte[] arrBytesKey = null, arrBytesClearText = null; 
			MemoryStream objMemoryStream = null;
			CryptoStream objCryptoStream = null;
			string strEncriptedValue="";
			SymmetricAlgorithm objSymmetricAlgorithm = null;
			
			try
			{
				//24 bytes key is used with the Rijndael algorithm
				arrBytesKey = GetByteKeys256(strKey);
				objUTF8ENcoding = new UTF8Encoding();
				arrBytesClearText = Convert.FromBase64String(strString);
				objMemoryStream = new MemoryStream();				
			
				objSymmetricAlgorithm = new RijndaelManaged();		
				objCryptoStream = new CryptoStream(objMemoryStream, objSymmetricAlgorithm.CreateDecryptor(arrBytesKey, VECTOR_IV_256), CryptoStreamMode.Write);

				objCryptoStream.Write(arrBytesClearText, 0, arrBytesClearText.Length);
				objCryptoStream.FlushFinalBlock();
				strEncriptedValue = objUTF8ENcoding.GetString(objMemoryStream.ToArray());
				return strEncriptedValue;            
			} 
			catch 
			{			
				throw;
			} 
			finally 
			{
				objUTF8ENcoding = null;
				arrBytesKey = null;
				arrBytesClearText = null; 
				objMemoryStream = null;
				objSymmetricAlgorithm = null;
				objCryptoStream = null;
			}
		}

		/// <summary>
		/// Encrypts the whole input, from its start, into a new MemoryStream, reading 1000 bytes at
		/// a time. The input must be seekable because Position is reset to 0. The returned stream
		/// is positioned at its end, so callers must rewind it or use WriteTo or ToArray.
		/// </summary>
		internal MemoryStream EncryptStream256(string strKey, Stream inputStream)
		{
			byte[] arrBytesKey = null;
			MemoryStream outputStream = null;
			byte[] buffer = null;
			int bytesRead = 0;
	
			SymmetricAlgorithm objSymmetricAlgorithm = null;
			CryptoStream objCryptoStream = null;

			try
			{
				//24 bytes key is used with the Rijndael algorithm
				buffer = new byte[1000];
				arrBytesKey = GetByteKeys256(strKey);
				outputStream = new MemoryStream();				
				
				objSymmetricAlgorithm = new RijndaelManaged();	
				objCryptoStream = new CryptoStream(outputStream, objSymmetricAlgorithm.CreateEncryptor(arrBytesKey, VECTOR_IV_256), CryptoStreamMode.Write);

				inputStream.Position = 0L;
				while ((bytesRead = inputStream.Read(buffer, 0, 1000)) > 0)
				{                    
					objCryptoStream.Write(buffer, 0, bytesRead);			
				}
				
				// The CryptoStream is left open because closing it would also close outputStream,
				// which is returned to the caller.
				objCryptoStream.FlushFinalBlock();
				outputStream.Flush();
				return outputStream;
			}
			catch 
			{			
				throw;
			} 
			finally 
			{
				arrBytesKey = null;
				objSymmetricAlgorithm = null;
				objCryptoStream = null;
				buffer = null;
			}
		}

		/// <summary>
		/// Mirror of EncryptStream256 using a decryptor; the same seekability and end-position
		/// rules apply to the returned stream.
		/// </summary>
		internal MemoryStream DecryptStream256(string strKey, Stream inputStream) 
		{			
			byte[] arrBytesKey = null;
			byte[] buffer = null;
			int bytesRead = 0;
			CryptoStream objCryptoStream = null;
			MemoryStream outputStream = null;
			SymmetricAlgorithm objSymmetricAlgorithm = null;
			
			try
			{
				//24 bytes key is used with the Rijndael algorithm
				buffer = new byte[1000];
				arrBytesKey = GetByteKeys256(strKey);								
				outputStream = new MemoryStream();				
			
				objSymmetricAlgorithm = new RijndaelManaged();		
				objCryptoStream = new CryptoStream(outputStream, objSymmetricAlgorithm.CreateDecryptor(arrBytesKey, VECTOR_IV_256), CryptoStreamMode.Write);

				inputStream.Position = 0L;
				while ((bytesRead = inputStream.Read(buffer, 0, 1000)) > 0)
				{                    
					objCryptoStream.Write(buffer, 0, bytesRead);			
				}

				objCryptoStream.FlushFinalBlock();
				outputStream.Flush();
				return outputStream;
			} 
			catch 
			{			
				throw;
			} 
			finally 
			{
				objSymmetricAlgorithm = null;
				objCryptoStream = null;
				arrBytesKey = null;
				buffer = null;
			}
		}

		/// <summary>
		/// Checks existence only for FileMode.Open, throwing a plain Exception when the file is
		/// missing. Other modes go straight to FileStream, which creates or truncates according to
		/// the mode.
		/// </summary>
		internal Stream OpenFile(string fileName, FileMode fileMode, FileAccess fileAccess) 
		{
			Stream objStream = null;
			FileInfo objFileInfo = null;
			
			try
			{
				objFileInfo = new FileInfo(fileName);
				if((!objFileInfo.Exists)&&(fileMode == FileMode.Open))
					throw new Exception("System exception occured in Security. File does not exists.");
				objStream = new FileStream(fileName, fileMode, fileAccess);
				return objStream;
			}
			catch
			{
				throw;
			}
			finally
			{
				objFileInfo = null;
			}
		}

		/// <summary>
		/// Opens both files, encrypts the whole input in memory via EncryptStream256 and writes the
		/// buffer out. The output file is created or truncated before encryption starts, so a
		/// failure leaves it empty. Both files are closed in finally, even on error.
		/// </summary>
		internal void EncryptFile256(string strKey, string fileNameInput, string fileNameOutput) 
		{		
			Stream objInputStrean = null;
			Stream objOutPutStream = null;
			MemoryStream tempStream = null;		
				
			try
			{								
				objInputStrean = OpenFile(fileNameInput, FileMode.Open, FileAccess.Read);
				objOutPutStream = OpenFile(fileNameOutput, FileMode.Create, FileAccess.Write);
				tempStream = EncryptStream256(strKey, objInputStrean);
				// WriteTo copies the entire buffer regardless of tempStream's position, which
				// EncryptStream256 leaves at the end.
				tempStream.WriteTo(objOutPutStream);
			} 
			catch 
			{			
				throw;
			} 
			finally 
			{
				if (objInputStrean != null)
					objInputStrean.Close();
				if (objOutPutStream != null)
					objOutPutStream.Close();			
				tempStream = null;				
			}		
		}

		/// <summary>
		/// Same sequence as EncryptFile256 but using DecryptStream256; a wrong key throws after the
		/// output file has already been created empty.
		/// </summary>
		internal void DecryptFile256(string strKey, string fileNameInput, string fileNameOutput) 
		{		
			Stream objInputStrean = null;
			Stream objOutPutStream = null;
			MemoryStream tempStream = null;		
				
			try
			{								
				objInputStrean = OpenFile(fileNameInput, FileMode.Open, FileAccess.Read);
				objOutPutStream = OpenFile(fileNameOutput, FileMode.Create, FileAccess.Write);
				tempStream = DecryptStream256(strKey, objInputStrean);
				tempStream.WriteTo(objOutPutStream);
			} 
			catch 
			{			
				throw;
			} 
			finally 
			{
				if (objInputStrean != null)
					objInputStrean.Close();
				if (objOutPutStream != null)
					objOutPutStream.Close();			
				tempStream = null;				
			}		
		}

		/// <summary>
		/// Encodes str by XORing it with pass via fnGarble, then writing each byte plus 10 as two
		/// hex digits, prefixed by the hex length in three digits. Example: pass "B", str "A" gives
		/// 65 XOR 66 = 3, and 3 + 10 = 13 = "0D". The length is 2, so the result is "0020D".
		/// </summary>
		internal string VBEncrypt(string pass,string str)
		{
			string result="",conv="";
			string Reversed=string.Empty;
			byte[] baS=null;

			str = fnGarble(pass,str);
			// fnGarble XORs two ASCII bytes, so it only yields values 0 to 127. Every byte here is
			// therefore at most 127 and byt + 10 at most 137, always two hex digits.
			baS=System.Text.Encoding.ASCII.GetBytes(str);
			            
			foreach (byte byt in baS)
			{   
				conv= (byt+10).ToString("X");   
            	
				conv = conv.PadLeft(2,'0');
				result += conv;
			}
			// VBDecrypt reads back exactly three digits, so the round trip holds while the hex
			// string is at most 999 characters, that is str up to 499 characters.
			result = result.Length.ToString().PadLeft(3,'0') + result;
			return result;
		}

		/// <summary>
		/// XORs each ASCII byte of str with the bytes of pass, restarting pass from its first byte
		/// when it runs out. XOR undoes itself, so calling this twice with the same pass restores
		/// the text; VBEncrypt and VBDecrypt both rely on that. Non-ASCII characters in either
		/// string become '?' first, and an empty pass throws on baP[0] unless str is empty.
		/// </summary>
		private string fnGarble(string pass, string str)
		{
			int pos=0,passborrow;
			string res="";
			byte[] baP=System.Text.Encoding.ASCII.GetBytes(pass);
			byte[] baS=System.Text.Encoding.ASCII.GetBytes(str);
			
			foreach (byte SbyteVal in baS)
			{
				passborrow=baP[pos];
				pos++;
				if(pos >= baP.Length) 
					pos=0;
				
				res += Convert.ToChar(SbyteVal ^ passborrow).ToString();
			}
			return res;
		}

		internal string VBDecrypt(string pass, string str)
		{
			string encryText="",hex="";
			string result = "";
			// The three-digit prefix gives how many hex characters follow; anything after them is
			// ignored.
			encryText = str.Substring(3, (Int16) Convert.ToInt16(str.Substring(0,3)));
			str="";
			for (int cou=0;cou < encryText.Length ; cou+=2)
			{
				hex = encryText.Substring(cou,2);
				// Each hex pair minus 10 undoes VBEncrypt's +10, rebuilding the garbled text
				// before fnGarble reverses the XOR.
				str += Convert.ToChar(Int32.Parse(hex, System.Globalization.NumberStyles.HexNumber)-10).ToString();
			}

			result = fnGarble(pass,str);

			return result;
		}

	}
}
