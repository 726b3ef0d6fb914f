/*
 * Checks the table conversion. WriteXlsx hand-builds a minimal one-sheet .xlsx from zip entries
 * and OpenXML parts. CommonMethods.LoadInfo converts that workbook and writes a .txt beside it,
 * and LoadInfoNew reads the text back. Files get a random name under the output's Resources/MyText
 * folder and are deleted at the end.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

public class ToolTests
{
    /// <summary>Writes a one-sheet workbook of inline strings.</summary>
    static void WriteXlsx(string path, string[][] rows)
    {
        using var zip = ZipFile.Open(path, ZipArchiveMode.Create);
        void Part(string name, string xml)
        {
            // UTF8Encoding(false) writes no byte-order mark, so each part begins exactly with the
            // XML declaration.
            using var w = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false));
            w.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
        }
        const string pkg = "http://schemas.openxmlformats.org/package/2006/";
        const string doc = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        const string main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        // The content types and the two rels files form the chain package to workbook to sheet1
        // that a reader follows to reach the cell data.
        Part("[Content_Types].xml", $"<Types xmlns=\"{pkg}content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
        Part("_rels/.rels", $"<Relationships xmlns=\"{pkg}relationships\"><Relationship Id=\"rId1\" Type=\"{doc}/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
        Part("xl/workbook.xml", $"<workbook xmlns=\"{main}\" xmlns:r=\"{doc}\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
        Part("xl/_rels/workbook.xml.rels", $"<Relationships xmlns=\"{pkg}relationships\"><Relationship Id=\"rId1\" Type=\"{doc}/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
        var data = new StringBuilder();
        for (var r = 0; r < rows.Length; r++)
        {
            data.Append($"<row r=\"{r + 1}\">");
            for (var c = 0; c < rows[r].Length; c++)
                data.Append($"<c r=\"{(char)('A' + c)}{r + 1}\" t=\"inlineStr\"><is><t>{rows[r][c]}</t></is></c>");
            data.Append("</row>");
        }
        Part("xl/worksheets/sheet1.xml", $"<worksheet xmlns=\"{main}\"><sheetData>{data}</sheetData></worksheet>");
    }

    [Fact]
    public void TableConversionDropsTheHeaderAndWritesTheTextTheGameReads()
    {
        // The random suffix keeps concurrent or leftover runs from sharing files.
        var name = "SignIn_" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
        var path = Path.Combine(AppContext.BaseDirectory, "Resources", "MyText", name);
        WriteXlsx(path + ".xlsx", new[] { new[] { "day", "type", "note" }, new[] { "1", "0", "100" }, new[] { "2", "1", "a,b" } });

        var sheet = CommonMethods.LoadInfo(path);

        Assert.Equal(new[,] { { "1", "0", "100" }, { "2", "1", "a,b" } }, sheet);
        // The first line holds the data's row and column counts (2 and 3) once the header row is
        // dropped, and "a,b" is quoted because it holds the separator.
        Assert.Equal("2,3\n1,0,100\n2,1,\"a,b\"\n", File.ReadAllText(path + ".txt").Replace("\r\n", "\n"));
        Assert.Equal(sheet, CommonMethods.LoadInfoNew("/" + name));

        // This file is written with CRLF endings and a "1,2" count line for one row of two cells,
        // checking that CRLF reads like LF.
        File.WriteAllText(path + "_crlf.txt", "1,2\r\na,b\r\n");
        Assert.Equal(new[,] { { "a", "b" } }, CommonMethods.LoadInfoNew("/" + name + "_crlf"));
        // Deleting by name prefix also removes the generated .txt and the _crlf file.
        foreach (var file in Directory.GetFiles(Path.GetDirectoryName(path), name + "*")) File.Delete(file);
    }
}
