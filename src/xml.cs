/*
 * Turns objects into XML text with XmlSerializer and reads them back, either from a string or from
 * a file. Save writes the XML to a path, and Load reads a whole file; LoadAsset takes the text
 * directly. Both readers return null for empty text. Private helpers convert between strings and
 * UTF-8 byte arrays around a MemoryStream.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
public class xml: MonoBehaviour
{
    public xml() { }
    /// <summary>
    /// 反序列化指定的数据
    /// </summary>
    public object LoadAsset(string data,Type type)
    {
        // Callers must cast the returned object to type; empty text gives null instead of a parse.
        if (data != string.Empty)//如果数据不为空
        { 
            return this.DeserializeObject(data,type);
        }
        return null;
    }
    /// <summary> 
    /// 读取指定文件并反序列化其内容 
    /// </summary> 
    public object Load(string path,Type type)
    {
        StreamReader sr = File.OpenText(path);
        string s = sr.ReadToEnd();
        sr.Close();
        if (s != string.Empty)//如果内容不为空
        {
            return this.DeserializeObject(s, type);
        }
        return null;
    }

    /// <summary>
    /// 把目标对象序列化后保存到指定路径。
    /// </summary>
    public void Save(string path, object data,Type type)
    {
        string xmlText = SerializeObject(data,type);
        StreamWriter sw ;
        FileInfo t = new FileInfo(path);
        // An existing file is deleted and then recreated, so none of its old content remains.
        if (!t.Exists)//如果文件不存在，就新建文件
        {
            sw = t.CreateText();
        }
        else
        {
            t.Delete();
            sw = t.CreateText();
        }
        sw.Write(xmlText);
        sw.Close();
    }
    private string SerializeObject(object tobject, Type type)
    {
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer xs = new XmlSerializer(type);
        // The writer encodes into the MemoryStream as UTF-8, and the bytes are decoded back to a
        // string with a new UTF8Encoding.
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
        xs.Serialize(xmlTextWriter, tobject);
        return UTF8ByteArrayToString(memoryStream.ToArray());
    }
    /// <summary>
    ///  反序列化对象
    /// </summary>
    private object DeserializeObject(string pXmlizedString, Type type)
    {
        XmlSerializer xs = new XmlSerializer(type);
        // The string is turned back into UTF-8 bytes so that XmlReader can read it from a stream.
        MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
        XmlReaderSettings settings = new XmlReaderSettings();
        // With no XmlResolver, the reader does not resolve external resources, such as DTDs, that
        // the text refers to.
        settings.XmlResolver = null;
        XmlReader reader = XmlReader.Create(memoryStream, settings);
        return xs.Deserialize(reader);
    }
    /// <summary>
    /// UTF8字节数组转字符串
    /// </summary>
    private string UTF8ByteArrayToString(byte[] characters)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        return encoding.GetString(characters);
    }
    /// <summary>
    /// 字符串转UTF8字节数组
    /// </summary>
    private Byte[] StringToUTF8ByteArray(string XmlString)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        return encoding.GetBytes(XmlString);
    }
}
