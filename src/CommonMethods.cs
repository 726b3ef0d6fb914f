using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Excel;

using UnityEngine;

public class CommonMethods : MonoBehaviour {
  /// <summary>
  /// Cache of loaded assets, keyed by path; it is never cleared, so loaded prefabs stay referenced.
  /// </summary>
  private static Dictionary<string, Object> m_objList = new
      Dictionary<string,
                  Object>();


  /// <summary>
  ///     对Resources.Load对象的封装，提高读取性能
  /// </summary>
  /// <param name="path">Resources指定文件夹下asset路径</param>
  /// <returns>对应类型的Object对象</returns>
  public static Object ResourcesLoad(string path) {
    // Only the first request hits Resources.Load; every call still returns a fresh Instantiate
    // copy, which the caller owns and must destroy. A missing asset is cached as null too.
    if (!m_objList.ContainsKey(path)) {
      var obj = Resources.Load(path);
      m_objList.Add(path,
                    obj);

      return Instantiate(obj);
    }

    return Instantiate(m_objList[path]);
  }

  //这是代码最后的String[，]就是最后
  public static string[,] Read(string path) {
    return LoadInfoNew(path);
  }

  //读取excel文件 
  private static DataSet ReadExcel(string path) {
    Debug.Log(path + "read");
    using var mFile = File.Open(path,
                                FileMode.Open,
                                FileAccess.Read,
                                FileShare.Read); //构造文件流 
    using IExcelDataReader excelReader =
        ExcelReaderFactory
           .CreateOpenXmlReader(mFile); //调用Excel.ExcelReaderFactory构造IExcelDataReader类型的示例 
    DataSet ds = excelReader.AsDataSet();
    // The stream is closed after AsDataSet has read the whole workbook into memory; the reader
    // and the stream are also released when reading fails.
    mFile.Close();

    return ds;
  }

  //代码将excel表格转换为dataset，并将其转换为string[，]数组进行存储在path，
  //通过调用ReadExcel方法，获得dataset。
  public static string[,] LoadInfo(string path) {
    Debug.Log(path + "load");
    DataSet ds = ReadExcel(path + ".xlsx");
    int     a1 = ds.Tables.Count;
    MonoBehaviour.print("表" + a1);
    int a = ds.Tables[0].Columns.Count; //获得excel的列数 
    int b = ds.Tables[0].Rows.Count;    //获得excel的行数 
    MonoBehaviour.print(b + "---" + a);
    // The first sheet row is a header and is dropped, so b rows give b - 1 data rows. An empty
    // sheet makes b - 1 negative.
    var sheet = new string[b - 1,
                           a]; //定义string二维数组接收并存储每个单元格的数据 
    for (int i = 1; i < b; i++)
    {
      for (int j = 0; j < a; j++) {
        string s
            = ds.Tables[0]
                .Rows[i][j]
                .ToString(); //获得excel中的指定单元格数据（参数是行列下标）,存储到sheet[i-1,j]中
        sheet[i - 1,
              j] = s;
      }
    }

    // Also writes a text copy next to the spreadsheet in the format that LoadInfoNew reads.
    CreateOrOPenFile(path,
                     sheet);

    return sheet;
  }

  public static void CreateOrOPenFile(string path,
                                      string[,] data) //data为文档全部数据
  {
    FileInfo fileInfo = new
        FileInfo(path + ".txt");

    var sw = fileInfo.CreateText();
    // The header line is "rows,cols", then one comma-joined line per row. A cell holding a comma
    // or a quote is written in quotes, its quotes doubled, so its columns read back in place.
    sw.WriteLine("" + data.GetLength(0)
               + ","
               + data.GetLength(1)); //第一行文件头
    for (int i = 0; i < data.GetLength(0); i++) {
      string str = "";

      for (int j = 0; j < data.GetLength(1); j++) {
        string cell = data[i, j].Contains(",") || data[i, j].Contains("\"")
                          ? "\"" + data[i, j].Replace("\"", "\"\"") + "\""
                          : data[i, j];
        if (j == 0) {
          str += cell;
        } else {
          str += "," + cell;
        }
      }

      sw.WriteLine(str);
    }

    sw.Close();
    sw.Dispose();
  }

  public static string[,] LoadInfoNew(string path) {
    var        vdTXT
        = Resources.Load("MyText" + path) as TextAsset; //与excel不同，txt文件夹要改变后缀名写，读取时直接读取原名字
    // Rows are split on '\n', and a CRLF file's '\r' is trimmed off each row.
    var txt
        = vdTXT.text.Split('\n'); //vdTXT.text.Split（）得之后txt文件落地字符存储串数组对象txt，包含每行数据（以换行符分割）
    var       row = int.Parse(txt[0].Split(',')[0]); //文件头存储行和列
    var       col = int.Parse(txt[0].Split(',')[1]);
    var sheet = new string[row,
                           col]; //定义string二维数组接收并存储每个单元格的数据
    // Lines 1..row hold data because line 0 is the header; fewer lines than the header says will
    // throw.
    for (int i = 1; i < row + 1; i++) {
      var list = new List<string>(); //每次取一行，获得分割后数组
      foreach (Match cell in Regex.Matches(txt[i].TrimEnd('\r'), "(?<=^|,)(?:\"((?:[^\"]|\"\")*)\"|[^,]*)")) {
        list.Add(cell.Groups[1].Success ? cell.Groups[1].Value.Replace("\"\"", "\"") : cell.Value);
      }
      for (int j = 0; j < col; j++) {
        sheet[i - 1,
              j] = list[j];
      }
    }

    return sheet;
  }
}
