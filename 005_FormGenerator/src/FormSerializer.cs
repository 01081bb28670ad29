/*
 * Loads and saves FormDocumentDescriptor objects as XML files, using one XmlSerializer created
 * with the instance. Both methods open the file by path and close it on return or on an exception.
 * File and XML errors reach the caller.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using FormDescriptorNameSpace;

namespace FormSerialization
{
	/// <summary>
	/// Reads and writes form documents (.xmf): a FormDocumentDescriptor as XML.
	/// </summary>
	public class FormSerializer
	{
		XmlSerializer Serializer = new XmlSerializer(typeof(FormDocumentDescriptor));

		public FormSerializer()
		{
		}

		public FormDocumentDescriptor Load(string PathName)
		{
			using (StreamReader Reader = new StreamReader(PathName))
				return (FormDocumentDescriptor)Serializer.Deserialize(Reader);
		}

		public void Save(FormDocumentDescriptor Form, string PathName)
		{
			// StreamWriter with a path overwrites an existing file.
			using (StreamWriter Writer = new StreamWriter(PathName))
				Serializer.Serialize(Writer, Form);
		}
	}
}
