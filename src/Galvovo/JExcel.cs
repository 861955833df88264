/*
 * Writes a DataTable into an Excel workbook through the Jet OLE DB provider: a CREATE TABLE named
 * after the table with one text column per DataColumn, then one parameterised INSERT per row. It
 * returns -1 for a null table, -2 for a table with no rows, -3 when opening the connection or
 * creating the table fails, and 1 on success.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace Galvovo
{
		/// <summary>
		/// 通过OleDb保存Excel文件
		/// </summary>
		public class JExcel
		{
				/// <summary>
				/// 将DataTable的数据存到Excel中
				/// </summary>
				/// <param name="dt">要保存的数据</param>
				/// <param name="filepath">保存到的路径</param>
				/// <returns>正常非负为正常</returns>
				public static int DataTableToExcel(DataTable dt, string filepath)
				{
						if (dt == null)
						{
								return -1;
						}
						int i;

						int count = dt.Rows.Count;
						int ColCount = dt.Columns.Count;
						if (count == 0)
						{
								return -2;
						}
						System.Text.StringBuilder strSql = new System.Text.StringBuilder();
						string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties=Excel 8.0;data source=" + filepath;

						//创建表语法
						strSql.Append("CREATE TABLE ");
						// The table and column names are wrapped in brackets, and every column is
						// created as varchar(255).
						strSql.Append("[" + dt.TableName + "] ( ");


						for (i = 0; i < ColCount; i++)
						{
								if (i < ColCount - 1)
										strSql.Append("[" + dt.Columns[i].ColumnName + "] varchar(255),");
								else
										strSql.Append("[" + dt.Columns[i].ColumnName + "] varchar(255))");
						}

						// The using block disposes the connection on every exit, including the
						// early -3 return.
						using (OleDbConnection conn = new OleDbConnection(strConn))
						{
								OleDbCommand dm = new OleDbCommand();
								dm.Connection = conn;
								dm.CommandText = strSql.ToString();
								try
								{
										conn.Open();
										//创建表
										dm.ExecuteNonQuery();
								}
								catch (Exception)
								{
										return -3;
								}

								strSql.Remove(0, strSql.Length);

								//拼写动态插入语句
								//如：INSERT INTO [SHEET1] (
								strSql.Append("INSERT INTO ");
								// For columns A, B and C the finished text is INSERT INTO [T] (
								// [A],[B],[C]) values (@param0,@param1,@param2).
								strSql.Append("[" + dt.TableName + "] ( ");

								//循环获取表的所有列名
								for (i = 0; i < ColCount; i++)
								{
										if (i < ColCount - 1)
												strSql.Append("[" + dt.Columns[i].ColumnName + "],");
										else
												strSql.Append("[" + dt.Columns[i].ColumnName + "]) values (");
								}

								//如：INSERT INTO [SHEET1] ([ID], [Name], [Sname], [Math], [Chinese]) values (
								//循环构造插入SQL语句，如：INSERT INTO TableName VALUES(@0, @1, @2, @3, @4)
								for (i = 0; i < ColCount; i++)
								{
										string parmName = "param" + i.ToString();
										if (i < ColCount - 1)
												strSql.Append("@" + parmName + ",");
										else
												strSql.Append("@" + parmName + ")");
								}

								dm.CommandText = strSql.ToString();

								OleDbParameterCollection parameters = dm.Parameters;

								//循环增加SQL语句相应的参数
								for (i = 0; i < ColCount; i++)
								{
										string parmName = "param" + i.ToString();
										// OLE DB binds parameters by position, so they are added
										// in column order to line up with the placeholders.
										parameters.Add(new OleDbParameter("@" + parmName, OleDbType.VarChar));
								}

								//Insert每行数据到Excel中
								foreach (DataRow dr in dt.Rows)
								{
										//通过给Parameter对象赋值,给SQL语句赋值
										for (i = 0; i < parameters.Count; i++)
										{
												// Values are taken by column index; an exception
												// from an insert is not caught here and reaches the
												// caller.
												parameters[i].Value = dr[i];
										}
										//执行一次数据插入
										dm.ExecuteNonQuery();
								}
								return 1;
						}
				}
		}
}
