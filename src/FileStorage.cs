using System.IO;
using UnityEngine;

namespace FileStorage
{
/// <summary>
/// 文件存储信息
/// </summary>
public class StorageFileInfo
{
    /// <summary>
    /// 路径
    /// </summary>
    public string path;

    /// <summary>
    /// 创建时间
    /// </summary>
    public long createTime;

    /// <summary>
    /// 文件大小
    /// </summary>
    public long size;
}

/// <summary>
/// 文件存储
/// </summary>
public class FileStorage
{
    /// <summary>
    /// Keyed by file name without extension, not by full path.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, StorageFileInfo> storageInfo;

    /// <summary>
    /// 构造文件存储器
    /// </summary>
    /// <param name="name">文件存储器命名</param>
    /// <param name="space">文件存储器大小</param>
    public FileStorage(string name, long space)
    {
        Name = name;
        Space = space;
        storageInfo = new System.Collections.Generic.Dictionary<string, StorageFileInfo>();
    }

    /// <summary>
    /// 命名
    /// </summary>
    /// <value>The name.</value>
    public string Name { protected set; get; }

    /// <summary>
    /// 文件存储器路径
    /// </summary>
    public string Directory { protected set; get; }

    /// <summary>
    /// 分配的文件存储空间
    /// </summary>
    public long Space { private set; get; }

    /// <summary>
    /// 当前存储器目录大小
    /// </summary>
    public long CurrentSpace
    {
        // Scans the disk on every read, top-level files only. It throws if Create has not made
        // Directory yet.
        get { return DownloadUtil.GetDirectorySize(Directory, false); }
    }

    /// <summary>
    /// 创建文件存储器
    /// </summary>
    /// <param name="dir">存储地址</param>
    public void Create(string dir)
    {
        // A null or empty dir is rejected before any disk access.
        if (string.IsNullOrEmpty(dir))
        {
            throw new System.ArgumentNullException("path");
        }

        this.Directory = dir;
        // A new directory starts with an empty index; an existing one is indexed from the files
        // already on disk.
        if (!System.IO.Directory.Exists(Directory))
        {
            System.IO.Directory.CreateDirectory(Directory);
        }
        else
        {
            InitFileInfo();
        }
    }

    public void InitFileInfo()
    {
        if (System.IO.Directory.Exists(Directory))
        {
            Debug.Log(string.Format("Init File Storage {0}", Directory));
            DirectoryInfo dirInfo = new DirectoryInfo(Directory);
            foreach (var fileInfo in dirInfo.GetFiles())
            {
                AddFileInfoToStorage(fileInfo);
            }
        }
        else
        {
            Debug.Log(string.Format("File Storage {0} not create!", Directory));
        }
    }

    private void AddFileInfoToStorage(FileInfo fileInfo)
    {
        // "a.png" and "a.jpg" share the key "a"; the first file listed is kept and later ones are
        // skipped.
        var asset = Path.GetFileNameWithoutExtension(fileInfo.FullName);
        // The file system creation time is used here, whereas Add stamps DateTime.Now.
        var createTime = fileInfo.CreationTime.Ticks;
        var size = fileInfo.Length;
        if (!storageInfo.ContainsKey(asset))
        {
            storageInfo.Add(asset, new StorageFileInfo()
            {
                path = fileInfo.FullName,
                createTime = createTime,
                size = size
            });
        }
    }

    /// <summary>
    /// 转换到存储地址
    /// </summary>
    /// <returns>The to storage local.</returns>
    /// <param name="relativePath">Relative path.</param>
    public string ConvertToStorageLocal(string relativePath)
    {
        // Path.Combine returns relativePath unchanged when it is already rooted.
        return Path.Combine(Directory, relativePath);
    }

    /// <summary>
    /// 包含指定文件
    /// </summary>
    /// <returns><c>true</c>, if contains was ded, <c>false</c> otherwise.</returns>
    /// <param name="asset">Asset path.</param>
    public bool Contains(string asset)
    {
        return storageInfo.ContainsKey(asset);
    }

    /// <summary>
    /// 添加指定文件
    /// </summary>
    /// <param name="asset">Asset path.</param>
    /// <param name="file">local file path.</param>
    public void Add(string asset, string file)
    {
        // Does nothing when the file is missing.
        if (File.Exists(file))
        {
            var fileInfo = new System.IO.FileInfo(file);
            if (!Contains(asset))
            {
                storageInfo[asset] = new StorageFileInfo();
            }

            // An existing entry is updated in place, so a StorageFileInfo already returned by
            // TryGet sees the new values.
            var entry = storageInfo[asset];
            entry.path = file;
            entry.createTime = System.DateTime.Now.Ticks;
            entry.size = fileInfo.Length;
        }
    }

    /// <summary>
    /// 获取指定asset存储信息
    /// </summary>
    /// <returns><c>true</c>, if get was touryed, <c>false</c> otherwise.</returns>
    /// <param name="asset">Asset.</param>
    /// <param name="fileInfo">File info.</param>
    public bool TryGet(string asset, out StorageFileInfo fileInfo)
    {
        return storageInfo.TryGetValue(asset, out fileInfo);
    }

    /// <summary>
    /// 清空当前存储器
    /// </summary>
    public void DeleteAll()
    {
        if (!string.IsNullOrEmpty(Directory) && System.IO.Directory.Exists(Directory))
        {
            // Recursive delete. The index is cleared even when the directory was never created.
            System.IO.Directory.Delete(Directory, true);
        }
        storageInfo.Clear();
    }
}
}
