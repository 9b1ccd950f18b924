/*
 * Searches slide text for ';'-separated terms, and converts presentations to text through an
 * interim PDF. Search feeds the text of each placeholder shape, slide by slide, to SearchContain,
 * which reports a match and hands back the terms still to be found. With search type 0 that
 * remainder shrinks as terms turn up in any shape, so the terms may be spread over the whole
 * presentation. Any other type ends at the first shape holding any term.
 */
using System;
using System.IO;
using Aspose.Slides;
using Aspose.Slides.Export;

namespace AttachmentSave
{
    class PowerPointSearch
    {
        /// <summary>
        /// strOutContaine starts as the full term list. In type 0 every found term is cut from it;
        /// in other types it is emptied on the first hit. The return value comes from the last term
        /// checked, which is the first one in the list. Example with "a;b" and text holding only a:
        /// b misses, a hits, and the method returns true and leaves "b".
        /// </summary>
        public bool SearchContain(string strData, string strContaine, int iSearchType, out string strOutContaine )
        {
            strOutContaine = strContaine;
            bool blValue = false;

            strContaine = strContaine.ToLower();
            strData = strData.ToLower();
            int iStart = strContaine.LastIndexOf(';');
            while (iStart > 0)
            {
                string strSearchContaine = strContaine.Substring(iStart + 1);
                blValue = strData.Contains(strSearchContaine);                
                if (iSearchType == 0)
                {
                    if (blValue)
                    {
                        
                        // Wrapping in ';' bounds each term on both sides: removing b from "a;b;c"
                        // gives ";a;c;", then "a;c" after trimming.
                        strOutContaine = (";" + strOutContaine + ";").Replace(";" + strSearchContaine + ";", ";");
                        strOutContaine = strOutContaine.TrimEnd( ';' );                        
                        strOutContaine = strOutContaine.Trim( ';' );
                    }
                }
                else
                {
                    if (blValue)
                    {
                        strContaine = "";
                        strOutContaine = strContaine;
                        break;
                    }
                }

                strContaine = strContaine.Substring(0, iStart);
                iStart = strContaine.LastIndexOf(';');
            }

            if (strContaine != "")
            {
                blValue = strData.Contains(strContaine);
                if (blValue)
                {
                    if (iSearchType == 0)
                    {

                        strOutContaine = (";" + strOutContaine + ";").Replace(";" + strContaine + ";", ";");
                        strOutContaine = strOutContaine.TrimEnd(';');
                        strOutContaine = strOutContaine.Trim(';');
                    }
                    else 
                    {
                        strOutContaine = "";
                    }
                }
            }

            return blValue;
        }

        public bool Search(string strFileName, string strContaine, int iSearchType, out string strError)
        {
            strError = "";
            // strData holds the lowercased terms still to be found, not slide text. It is emptied
            // once all terms are found, which ends both loops.
            string strData = strContaine;
            strData = strData.ToLower();
            bool blValue = false;

            try
            {
                Presentation presentation = new Presentation(strFileName);

                for (int i = 0; i < presentation.Slides.Count; i++)
                {
                    if (strData == "")
                        break;

                    ISlide slide = presentation.Slides[i];

                    foreach ( IShape shape in slide.Shapes ) 
                    {
                        if (strData == "")
                            break;

                        // Only shapes with a placeholder are read, and each is treated as an auto
                        // shape to get its text frame.
                        if ( shape.Placeholder != null ) {
                            string strFileData = ((IAutoShape)shape).TextFrame.Text;

                            string strOtherContaine = "";
                            blValue = SearchContain(strFileData, strData, iSearchType, out strOtherContaine );
                            if (blValue)
                            {
                                if (iSearchType != 0)
                                    break;
                                else
                                {
                                    // Resetting the result while terms remain keeps the slide loop
                                    // going; it ends only when the remainder is empty.
                                    if (strOtherContaine != "")
                                    {
                                        strData = strOtherContaine;
                                        blValue = false;
                                    }
                                    else
                                        strData = "";
                                }
                            }
                            else
                                strData = strOtherContaine;
                        }
                    }

                    if (blValue)
                        break;
                }
                presentation.Dispose();
            }
            catch (Exception exo)
            {
                strError = exo.Message;
            }

            return blValue;
        }

        public bool SaveInText(string strFileName, string strTargetFileName, out string strError)
        {
            strError = "";
            bool blValue = false;

            try
            {
                // For a target "deck.txt" the interim PDF is "deck.txt.pdf". The result is that of
                // the PDF text extraction, and the interim file is deleted afterwards.
                string strPDFFile = strTargetFileName;
                strPDFFile += ".pdf";
                Presentation presentation = new Presentation(strFileName);
                presentation.Save(strPDFFile, SaveFormat.Pdf);
                presentation.Dispose();
                blValue = true;

                PDFSearch Search = new PDFSearch();
                blValue = Search.SaveInText( strPDFFile, strTargetFileName, out strError );
                if (System.IO.File.Exists(strPDFFile))
                {
                    System.IO.File.Delete(strPDFFile);
                }

            }
            catch (Exception exo)
            {
                strError = exo.Message;
            }

            return blValue;
        }

    }
}
