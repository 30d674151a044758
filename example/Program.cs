/*
 * Prints, for the company named by the first command-line argument, the Name column of its groups,
 * all its people and only its public people.
 */
using System;
using System.Data;

namespace Melvaria
{
    ///<summary>
    ///示例：列出命令行所给公司的组和人员
    ///</summary>
    class Program
    {
        /// <summary>
        /// Without an argument, args[0] throws IndexOutOfRangeException before anything is printed.
        /// </summary>
        static void Main(string[] args)
        {
            Print("Groups", WebSrv.ListCompanyGroup(args[0]));
            Print("People", WebSrv.ListCompanyMan(args[0], false));
            Print("Public people", WebSrv.ListCompanyMan(args[0], true));
        }
        static void Print(string title, DataSet ds)
        {
            Console.WriteLine(title + ":");
            foreach (DataRow row in ds.Tables[0].Rows)
                Console.WriteLine("  " + row["Name"]);
        }
    }
}
