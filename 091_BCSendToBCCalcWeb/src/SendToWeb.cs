/*
 * Sends a report description to a web site through the user's browser. Send reads a
 * protobuf-encoded ReportDescriptionHeader from a stream, asks the user for a site and IDs through
 * SelectionFormSTW, and on OK hands everything to DoSend. DoSend turns the header into JSON with
 * WriteFromReportDescriptionHeader and escapes it into a generated HTML page whose script posts it
 * as a form. It writes that page to the temp folder and opens it with the shell, so the browser
 * makes the POST.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Runtime.Serialization.Json;
using System.Text;
using ProtoBuf;

namespace BCSendToBCCalcWeb
{
    public class SendToWeb
    {
        public static void DoSend( AlveRen.ReportDescriptionHeader reportDesc, int organizationID, int projectID, int builderID, string sitePath, string fileName )
        {
            // Path segments come in the order organization, builder, project, which differs from
            // the parameter order: organization 1000, project 1 and builder 2 end in
            // .../OpenReportDescriptionHeader/1000/2/1.
            string url = string.Format( "{0}/BCCalcSendToWeb/OpenReportDescriptionHeader/{1}/{2}/{3}",
                sitePath,
                organizationID,
                builderID,
                projectID );

            string myLineEnd = Environment.NewLine;
            // The saved-from mark makes the browser treat the local file as a page from the
            // internet zone rather than the local machine zone.
            string templateHTML = @"<!doctype html> " + myLineEnd +
                @"<!-- saved from url=(0017)https://www.product-site.example/ -->" + myLineEnd;

            // The script builds a form with hidden fields RDH and FileName, appends it to the body
            // the browser creates around this fragment, and submits it as a POST to {2}. Since the
            // template later goes through string.Format, it must hold no braces other than {0},
            // {1} and {2}.
            templateHTML = templateHTML +

                @"<div>" + myLineEnd +
                @"<script>" + myLineEnd +
                @"var postForm = document.createElement('form');" + myLineEnd +
                @"var rdhInput = document.createElement('input');" + myLineEnd +
                @"rdhInput.setAttribute('type','hidden')" + myLineEnd +
                @"rdhInput.setAttribute('name','RDH')" + myLineEnd +
                @"rdhInput.setAttribute('value','{0}')" + myLineEnd +
                @"postForm.appendChild(rdhInput)" + myLineEnd +
                @"var fileNameInput = document.createElement('input');" + myLineEnd +
                @"fileNameInput.setAttribute('type','hidden')" + myLineEnd +
                @"fileNameInput.setAttribute('name','FileName')" + myLineEnd +
                @"fileNameInput.setAttribute('value','{1}')" + myLineEnd +
                @"postForm.appendChild(fileNameInput)" + myLineEnd +
                @"postForm.action = '{2}';" + myLineEnd +
                @"postForm.method = 'post';" + myLineEnd +
                @"var bodyTag = document.getElementsByTagName('body')[0];" + myLineEnd +
                @"bodyTag.appendChild(postForm);" + myLineEnd +
                @"postForm.submit();" + myLineEnd +
                @"</script>" + myLineEnd +
                @"</div>" + myLineEnd;

            string jsonString = WriteFromReportDescriptionHeader( reportDesc );
            // Underscores are dropped from member names only, so the field _printMetricReport is
            // posted as printMetricReport, the name the site reads; values keep theirs.
            jsonString = System.Text.RegularExpressions.Regex.Replace( jsonString, "\"\\w+\":", m => m.Value.Replace( "_", "" ) );
            // The JSON sits inside a single-quoted script string, so backslashes are doubled
            // before quotes are escaped. In the reverse order the backslash added before a quote
            // would be doubled too: it's would become it\\'s, which ends the string early.
            jsonString = jsonString.Replace( "\\", "\\\\" ).Replace( "'", "\\'" );

            url = url.Replace( "'", "\\'" );
            // A null file name becomes empty, so the FileName field is still posted. It is escaped
            // the same way as the JSON, while the url only has its quotes escaped.
            fileName = ( fileName ?? string.Empty ).Replace( "\\", "\\\\" ).Replace( "'", "\\'" );
            string tempPath = System.IO.Path.GetTempPath();
            // The file name is fixed, so each send overwrites the page written by the one before.
            string tempfile = string.Format( @"{0}\{1}", tempPath, "sendtoweb.htm" );

            try
            {
                // Any failure while writing the page or starting its handler is swallowed, so the
                // caller gets no sign that nothing was sent.
                System.IO.File.WriteAllText( tempfile, string.Format( templateHTML, jsonString, fileName, url ) );

                Process.Start( tempfile );
            }
            catch( Exception )
            {
            }
        }

        /// <summary>
        /// Reads the whole stream and decodes it as a protobuf ReportDescriptionHeader. DoSend runs
        /// only when the dialog closes with OK; closing it any other way sends nothing.
        /// </summary>
        public void Send( Stream pSendToXMLInfoStream )
        {
            var data = CSUtil.StreamUtil.StreamToByteArray( pSendToXMLInfoStream );

            var rptInfo = Serializer.Deserialize<AlveRen.ReportDescriptionHeader>( new MemoryStream(data) );

            using( var selectionForm = new UI.SelectionFormSTW() )
            {
                if (DialogResult.OK == selectionForm.ShowDialog())
                {
                    DoSend( rptInfo, selectionForm.OrganizationID, selectionForm.ProjectID, selectionForm.BuilderID, selectionForm.SitePath, selectionForm.FileName );
                }
            }
        }

        /// <summary>
        /// Serializes with the data-contract JSON writer, which writes UTF-8, so decoding the
        /// buffer as UTF-8 gives back the text. DoSend then strips underscores from its member
        /// names.
        /// </summary>
        public static string WriteFromReportDescriptionHeader( AlveRen.ReportDescriptionHeader rdh )
        {
            MemoryStream stream = new MemoryStream();
            var j = new DataContractJsonSerializer( typeof( AlveRen.ReportDescriptionHeader ) );
            j.WriteObject( stream, rdh );
            byte[] jsonBytes = stream.ToArray();
            stream.Close();

            return Encoding.UTF8.GetString( jsonBytes, 0, jsonBytes.Length );
        }
    }
}
