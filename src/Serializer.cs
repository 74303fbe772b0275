using System;
using System.Text;

public class Serializer
{
    public static string SerializeObjectToString<T>(T obj)
    {
        return Lorrorio.Core.Serializer.XmlEncode<T>(obj);
    }
    public static T DeserializeStringToObject<T>(string xml)
    {
        return Lorrorio.Core.Serializer.XmlDecode<T>(xml);
    }

    /// <summary>
    /// Empty input gives an empty string. The output is the CLZF2-compressed UTF-8 bytes in Base64,
    /// and Decompress undoes the '_' swap.
    /// </summary>
    public static string Compress(string text)
    {
        if (string.IsNullOrEmpty(text) || text.Length <= 0)
            return string.Empty;

        byte[] data = UTF8Encoding.UTF8.GetBytes(text);
        byte[] compressed = CLZF2.Compress(data);
        try
        {
            string compressedUTF = Convert.ToBase64String(compressed);
            // Supression du signe + par _ lors de la base 64 afin de facilitter JSON -> le signe + est interpreté différement par le parseur de json. Au lieu de :value:string -> :cTl3xGk+IAoxLgAMAAA= , on aura :value:string -> _cTl3xGk_IAoxLgAMAAA=
            return compressedUTF.Replace('+', '_');
        }
        catch(Exception)
        {
            return text;
        }
    }

    /// <summary>
    /// Text starting with '&lt;' is treated as uncompressed XML and returned unchanged. Text that
    /// is not valid Base64 after '_' is mapped back to '+' is also returned as it is.
    /// </summary>
    public static string Decompress(string compressedText)
    {
        if (string.IsNullOrEmpty(compressedText) || compressedText.Length <= 0)
            return string.Empty;

        if (compressedText[0] == '<')
            return compressedText;

        byte[] compressedBytes;
        try
        {
            compressedBytes = Convert.FromBase64String(compressedText.Replace('_', '+'));
        }
        catch(FormatException)
        {
            return compressedText;
        }

        byte[] uncompressed = CLZF2.Decompress(compressedBytes);
        return UTF8Encoding.UTF8.GetString(uncompressed);
    }
}
