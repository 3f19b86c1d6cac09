using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Ixronex.Common.Help
{
	/// <summary>
	/// One topic of a help file: its AML source and its child topics. Title and Keywords are read
	/// from the source's article element; only Aml and ChildTopics are saved.
	/// </summary>
	public class Topic
	{
		public Topic()
		{
			ChildTopics = new List<Topic>();
			Aml = Settings.Template;
		}

		//
		// Properties
		//

		public string Aml
		{
			get { return _aml; }
			set
			{
				_aml = value;
				ParseAml();
			}
		}

		public List<Topic> ChildTopics;

		[XmlIgnore]
		public string Title
		{
			get { return _title; }
		}

		/// <summary>
		/// The article's comma-separated keywords, or the title when it names none.
		/// </summary>
		[XmlIgnore]
		public List<string> Keywords
		{
			get { return _keywords; }
		}

		//
		// Private Methods
		//

		/// <summary>
		/// While the source is not well-formed (the author is typing), the last good title and
		/// keywords stay.
		/// </summary>
		private void ParseAml()
		{
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			try
			{
				document.LoadXml(_aml);
			}
			catch (XmlException)
			{
				return;
			}

			XmlElement article = document.DocumentElement;
			_title = article.GetAttribute("title");
			_keywords = new List<string>();

			foreach (string keyword in article.GetAttribute("keywords").Split(','))
			{
				if (keyword.Trim().Length > 0)
				{
					_keywords.Add(keyword.Trim());
				}
			}

			if (_keywords.Count == 0)
			{
				_keywords.Add(_title);
			}
		}

		//
		// Fields
		//

		private string _aml;
		private string _title;
		private List<string> _keywords;
	}
}
