// Stand-in for Aspose.Note (needs a paid licence key), a plain one: no served package reads
// OneNote files. It checks the OneNote section file type and takes each text stored the way
// OneNote stores rich text (a 4-byte little-endian byte length, then that many bytes of UTF-16LE
// text) as one RichText, in file order. It does not parse the rest of the format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Aspose.Note
{
    public enum NodeType
    {
        Document,
        RichText
    }

    public class Node
    {
        internal Node(NodeType nodeType)
        {
            NodeType = nodeType;
        }

        public NodeType NodeType { get; }
    }

    public class CompositeNode : Node
    {
        internal readonly List<Node> m_lstChildren = new List<Node>();

        internal CompositeNode(NodeType nodeType) : base(nodeType)
        {
        }

        /// <summary>
        /// The child nodes of that type, in order.
        /// </summary>
        public List<Node> GetChildNodes(NodeType nodeType)
        {
            return m_lstChildren.Where(n => n.NodeType == nodeType).ToList();
        }
    }

    public class Document : CompositeNode
    {
        private static readonly byte[] SectionFileType = new Guid("7B5C52E4-D88C-4DA7-AEB1-5378D02996D3").ToByteArray();

        /// <summary>
        /// Throws when the file does not begin with the OneNote section file type.
        /// </summary>
        public Document(string strFileName) : base(NodeType.Document)
        {
            byte[] data = File.ReadAllBytes(strFileName);
            if (data.Length < 16 || !data.Take(16).SequenceEqual(SectionFileType))
                throw new InvalidDataException("The file is not a OneNote section file.");

            int iPos = 16;
            while (iPos + 4 <= data.Length)
            {
                int iLength = BitConverter.ToInt32(data, iPos);
                if (iLength >= 2 && iLength % 2 == 0 && iLength <= data.Length - iPos - 4)
                {
                    string strText = Encoding.Unicode.GetString(data, iPos + 4, iLength);
                    if (!strText.Any(c => char.IsControl(c) || c == '\uFFFD'))
                    {
                        m_lstChildren.Add(new RichText(strText));
                        iPos += 4 + iLength;
                        continue;
                    }
                }
                iPos++;
            }
        }
    }

    public class RichText : Node
    {
        internal RichText(string strText) : base(NodeType.RichText)
        {
            Text = strText;
        }

        public string Text { get; }
    }
}
