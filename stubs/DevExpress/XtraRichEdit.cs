// Stand-in replacement for DevExpress XtraRichEdit (document server, control, document API): written from this project's callers.
using System;
using System.Windows.Forms;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit.API.Native
{
	/// <summary>
	/// The server and the control each hold a Document whose text lives in an RtfModel, read and
	/// written through RtfText; setting RtfText also clears the selection.
	/// </summary>
	public class DocumentPosition
	{
		internal readonly int Pos;
		internal DocumentPosition(int pos) { Pos = pos; }
		public override string ToString() => Pos.ToString();
	}

	public class DocumentRange
	{
		internal readonly int Length;
		internal DocumentRange(DocumentPosition start, int length) { Start = start; Length = length; }
		public DocumentPosition Start { get; }
	}

	public class SubDocument
	{
		internal RtfModel Model = new RtfModel();

		internal SubDocument() { }

		public DocumentRange Range => CreateRange(CreatePosition(0), Model.Length);

		public DocumentPosition CreatePosition(int start) => new DocumentPosition(Math.Max(0, Math.Min(start, Model.Length)));

		public DocumentRange CreateRange(DocumentPosition start, int length) =>
			new DocumentRange(start, Math.Max(0, Math.Min(length, Model.Length - start.Pos)));

		public DocumentRange InsertText(DocumentPosition pos, string text)
		{
			int before = Model.Length;
			Model.Insert(pos.Pos, text ?? "");
			return CreateRange(pos, Model.Length - before);
		}
	}

	public class Document : SubDocument
	{
		DocumentRange m_oSelection;

		internal Document() { }

		public DocumentRange Selection
		{
			get => m_oSelection ?? CreateRange(CreatePosition(0), 0);
			set => m_oSelection = value;
		}

		internal void Load(string rtf)
		{
			Model = RtfModel.Parse(rtf);
			m_oSelection = null;
		}
	}
}

namespace DevExpress.XtraRichEdit
{
	public class RichEditDocumentServer
	{
		public Document Document { get; } = new Document();

		public string RtfText
		{
			get => Document.Model.ToRtf();
			set => Document.Load(value);
		}

		public string WordMLText => Document.Model.ToWordML();
	}

	// Used as an invisible formatting engine: the commands edit Document.Selection through dialogs.
	public class RichEditControl : Control
	{
		public Document Document { get; } = new Document();

		public string RtfText
		{
			get => Document.Model.ToRtf();
			set => Document.Load(value);
		}
	}
}
