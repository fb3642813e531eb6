/*
 * Command-line entry point whose first argument names a Word file or a folder. For a folder, every
 * *.doc file beneath it, subfolders included, is converted; for a file, just that one; otherwise a
 * not-found message is printed.
 */
using System;
using WordAnalyze;
using System.IO;

namespace WordAnalyzeCtrl
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("请输入WORD文件名称。");
                return;
            }
            string filename = args[0];
            
            if (Directory.Exists(filename))
            {
                // A three-letter extension pattern also matches longer extensions that start with
                // it on Windows, so .docx files are found too.
                string[] files = Directory.GetFiles(filename, "*.doc", SearchOption.AllDirectories);
                for (int i = 0; i < files.Length; i++)
                {
                    // A new WordOperator is created per file because ConvertToText quits the Word
                    // instance its object started.
                    WordOperator worddoc = new WordOperator();
                    worddoc.ConvertToText(files[i]);
                    worddoc.Dispose();
                }
                // The count is of files found, not of successful conversions; ConvertToText's
                // result is not checked.
                Console.WriteLine("共转换了{0}个文档!", files.Length);
            }
            else if (File.Exists(filename))
            {
                WordOperator worddoc = new WordOperator();
                worddoc.ConvertToText(filename);

                worddoc.Dispose();
            }
            else
                Console.WriteLine("{0} : 文件不存在！", filename);
        }
    }
}
