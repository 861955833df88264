/*
 * Wraps either a ResourceWriter or a ResourceManager, chosen once by the constructor flag, so an
 * instance only writes or only reads. Each Save method adds one entry and then closes the writer,
 * which is when the resource file is written. Failures are written to debug output and reported as
 * false. The Load methods look up entries by key through the manager and cast them to the type
 * each one expects.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

namespace ResourceClass
{
    //读取资源文件用到的命名空间
    using System;
    using System.Resources;
    using System.Reflection;
    using System.Drawing;
    using System.Diagnostics;

    public class ClsRes
    {
        /// <summary>
        /// Set only when the constructor gets isWrite true; otherwise null.
        /// </summary>
        IResourceWriter m_ResWriter;//写资源相关的定义

        /// <summary>
        /// Set only when isWrite is false; the Load methods need such a read instance, since here
        /// this field is null and the call throws.
        /// </summary>
        ResourceManager m_ResManager;//读资源相关的定义

        public ClsRes(bool isWrite, string ResourceName)
        {
            // GetCallingAssembly makes lookups use the assembly of the code that called this
            // constructor, so the base name must match a resource embedded there.
            if (isWrite)
                m_ResWriter = new ResourceWriter(ResourceName);//写可以用资源文件的名字来实例化
            else
                m_ResManager = new ResourceManager(ResourceName, Assembly.GetCallingAssembly());
            //读是以类名而不是资源文件名来实例化的。


        }
        ~ClsRes()
        {
        }
        /// <summary>
        /// 写入字符串进资源文件
        /// </summary>
        /// <param name="strKey">字符串对应ID</param>
        /// <param name="strValue">要写的字符串</param>
        /// <returns>操作成不成功,成功</returns>
        public bool SaveResString(string strKey, string strValue)
        {
            try
            {
                // Because Close follows every add, one instance stores one entry; a second Save
                // throws in AddResource and returns false.
                m_ResWriter.AddResource(strKey, strValue);//实际的写过程

                m_ResWriter.Close();//写完后关闭。

                return true;

            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }

        }
        /// <summary>
        /// 把指定路径的图片写进资源文件
        /// </summary>
        /// <param name="strKey">图片对应ID</param>
        /// <param name="strImageFile">要写的图片路径</param>
        /// <returns>操作成不成功,成功</returns>
        public bool SaveImage(string strKey, string strImageFile)
        {
            try
            {
                //打开一个图片文件
                Image img = Image.FromFile(strImageFile);

                //再把这个图片写进资源文件
                m_ResWriter.AddResource(strKey, img);

                // Close serialises the image into the resource file.
                m_ResWriter.Close();

                // The writer has written the image on Close, so the file can be let go.
                img.Dispose();

                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 保存一个对象进资源文件
        /// </summary>
        /// <param name="strKey">对象对应ID</param>
        /// <param name="obj">要写入资源文件的对象本身</param>
        /// <returns>操作成不成功,成功</returns>
        public bool SaveObject(string strKey, object obj)
        {
            try
            {
                m_ResWriter.AddResource(strKey, obj);

                m_ResWriter.Close();

                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
        }
        public bool SaveObject(string strKey, byte[] a)
        {
            try
            {
                // The byte[] overload stores raw bytes, which LoadResByte reads back as byte[].
                m_ResWriter.AddResource(strKey, a);

                m_ResWriter.Close();

                return true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 从资源文件里读入字符串
        /// </summary>
        /// <param name="strKey">字符串ID</param>
        /// <returns>读出的字符串</returns>
        public string LoadResString(string strKey)
        {
            // Returns null for a key the resource set lacks, and throws if the stored value is not
            // a string.
            return m_ResManager.GetString(strKey);
        }
        /// <summary>
        /// 从资源文件里读入图片
        /// </summary>
        /// <param name="strKey">图片ID</param>
        /// <returns>读出的图片</returns>
        public Image LoadResImage(string strKey)
        {
            // The cast throws InvalidCastException when the entry is not an Image; a missing key
            // gives null.
            return (Image)m_ResManager.GetObject(strKey);
        }
        /// <summary>
        /// 由ID读出byte
        /// </summary>
        /// <param name="strKey">对象ID</param>
        /// <returns>读出的对象</returns>
        public byte[] LoadResByte(string strKey)
        {
            // A missing key gives null; an entry of another type makes the cast throw.
            return (byte[])m_ResManager.GetObject(strKey);
        }
    
        /// <summary>
        /// 由ID读出对象
        /// </summary>
        /// <param name="strKey">对象ID</param>
        /// <returns>读出的对象</returns>
        public object LoadResObjectr(string strKey)
        {
            // Returns the entry as stored, or null for a missing key.
            return m_ResManager.GetObject(strKey);
        }
    }
}
