/*
 * Builds minimal PDFs of blank pages as ASCII bytes and writes them into fresh temporary folders.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace AnyPDF.Tests
{
    /// <summary>
    /// Writes small blank PDFs for the tests.
    /// </summary>
    public static class TestPdf
    {
        /// <summary>
        /// Objects are numbered from 1: the catalog, then the page tree, then one object per page.
        /// For pages = 2 the tree's Kids read [3 0 R 4 0 R] with Count 2.
        /// </summary>
        public static byte[] Make(int pages, int width = 200, int height = 300)
        {
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                $"<< /Type /Pages /Kids [{string.Join(" ", Enumerable.Range(3, pages).Select(n => $"{n} 0 R"))}] /Count {pages} >>"
            };
            objects.AddRange(Enumerable.Repeat($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {width} {height}] >>", pages));

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                // Records where each object starts. The builder's length equals the byte offset
                // because all the text is ASCII.
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = pdf.Length;
            // The xref lists free object 0 plus one ten-digit offset entry per object, and
            // startxref points back at it.
            pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        public static string Save(string name, int pages)
        {
            // Each call gets its own temp subdirectory, so the same name can be saved more than
            // once.
            var path = Path.Combine(Directory.CreateTempSubdirectory("pdf-").FullName, name);
            File.WriteAllBytes(path, Make(pages));
            return path;
        }
    }
}
