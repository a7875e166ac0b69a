using System;
using System.IO;
using HtmlAgilityPack;

namespace EVLEVAN.DataBoss
{
   /// <summary>
   /// Helper class for working with HTML text
   /// </summary>
   public class HtmlUtilities
   {
      /// <summary>
      /// The document and writer are instance fields, so one instance must not be used from several
      /// threads at once.
      /// </summary>
      private HtmlDocument doc;
      private StringWriter sw;

      public HtmlUtilities()
      {
         doc = new HtmlDocument();
      }

      public string ConvertToPlainText(string html)
      {
         // Load the HTML document
         doc.LoadHtml(html);

         // We'll write out the plain text into a string
         sw = new StringWriter();

		  // Conver the html to text
        ConvertTo(doc.DocumentNode, sw);

		  //Flush it
         sw.Flush();

         return sw.ToString();
      }

      public int CountWords(string plainText)
      {
         if (String.IsNullOrEmpty(plainText))
            return 0;

         // Consecutive separators give empty entries that are counted, so "a  b" counts as 3; tabs
         // and '\r' are not separators.
         return plainText.Split(new char[] {' ', '\n'}).Length;
      }

      /// <summary>
      /// Requires length of at least 4 when text is longer; otherwise Substring throws. Result is
      /// length characters: length 10 gives 6 characters plus " ...".
      /// </summary>
      public string Cut(string text, int length)
      {
         if (!string.IsNullOrEmpty(text))
         {
            if (text.Length > length)
            {
               text = text.Substring(0, length - 4) + " ...";
            }
         }

         return text;
      }

      private void ConvertContentTo(HtmlNode node, TextWriter outText)
      {
         foreach (HtmlNode subnode in node.ChildNodes)
         {
            ConvertTo(subnode, outText);
         }
      }

      /// <summary>
      /// Dispatch the conversion based on node type
      /// </summary>
      /// <param name="node"></param>
      /// <param name="outText"></param>
      private void ConvertTo(HtmlNode node, TextWriter outText)
      {
			// Check Each Type Of Node
			switch (node.NodeType)
         {
            case HtmlNodeType.Document:
				   ConvertContentTo(node, outText);
               break;
            case HtmlNodeType.Text:
               // A text node always has a parent in a parsed document, so ParentNode is not null
               // here.
               var parentName = node.ParentNode.Name;

					// Skip text inside these parent elements
					if (parentName == "SKIPPED_PARENT_1" || parentName == "SKIPPED_PARENT_2")
						return;

					string convtext = ((HtmlTextNode) node).Text;

					// Stray closing-tag text that the parser keeps as a text node is dropped.
					if (HtmlNode.IsOverlappedClosingElement(convtext))
						return;

					//Check If Empty
					if (convtext.Trim().Length <= 0)
						return;

					//Add It
					outText.Write(HtmlEntity.DeEntitize(convtext));

               break;
            case HtmlNodeType.Element:
               switch (node.Name)
               {
                  // Only the listed elements emit marker text; all others contribute just their
                  // children's text.
                  case "ELEMENT_1":
                     outText.Write("ELEMENT_1_TEXT");
                     break;
                  case "ELEMENT_2":
                     outText.Write("ELEMENT_2_TEXT");
                     break;
               }

               if (node.HasChildNodes)
                  ConvertContentTo(node, outText);

               break;
         }
      }
   }
}
