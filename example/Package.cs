using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using MyGame;

/// <summary>
/// The data the player ships and the server serves: the package folder (files.txt, the version
/// file and the loading tips, encrypted with the project's CryptUtil) and the hot-update zip.
/// </summary>
public static class Package
{
    public const string Tips = "Downloading assets...\nLoading game\nSpinning up the reels...\nCounting the coins...\nShuffling the symbols...";

    public static string VersionJson(int version)
    {
        return "{\"version\":" + version + ",\"datetime\":\"2026-12-01 00:00:00\"}";
    }

    /// <summary>
    /// Writes the read-only package folder that the first run unpacks, with an empty bundle
    /// manifest for the resource manager.
    /// </summary>
    public static void MakePackage(string dir, int version)
    {
        Directory.CreateDirectory(Path.Combine(dir, "lua/data"));
        File.WriteAllText(Path.Combine(dir, "main_version_temp.txt"), CryptUtil.Encrypt(VersionJson(version)));
        File.WriteAllBytes(Path.Combine(dir, "lua/data/loading_tips.txt"), CryptUtil.Encrypt(Encoding.UTF8.GetBytes(Tips)));
        File.WriteAllText(Path.Combine(dir, "StreamingAssets"), "");
        File.WriteAllText(Path.Combine(dir, "files.txt"), "main_version_temp.txt|0\nlua/data/loading_tips.txt|0\nlua/main.lua|0\n");
    }

    /// <summary>
    /// Writes the hot-update zip: the new version file, lua/config.lua with the server's URL, and
    /// every file under the example's update folder (the Lua scripts); and beside the zip, the
    /// file that the main script downloads (files/hello.txt).
    /// </summary>
    public static void MakeUpdateZip(string zipPath, int version, string serverUrl)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(zipPath));
        File.WriteAllText(Path.Combine(Path.GetDirectoryName(zipPath), "hello.txt"), "Hello from the server");
        using (var zip = new ZipOutputStream(File.Create(zipPath)))
        {
            Add(zip, "main_version_temp.txt", Encoding.UTF8.GetBytes(CryptUtil.Encrypt(VersionJson(version))));
            Add(zip, "lua/config.lua", Encoding.UTF8.GetBytes("SERVER_URL = \"" + serverUrl + "\"\n"));
            var updateDir = Path.Combine(AppContext.BaseDirectory, "update");
            if (Directory.Exists(updateDir))
            {
                foreach (var file in Directory.GetFiles(updateDir, "*", SearchOption.AllDirectories))
                {
                    Add(zip, Path.GetRelativePath(updateDir, file).Replace('\\', '/'), File.ReadAllBytes(file));
                }
            }
        }
    }

    static void Add(ZipOutputStream zip, string name, byte[] data)
    {
        zip.PutNextEntry(new ZipEntry(name));
        zip.Write(data, 0, data.Length);
        zip.CloseEntry();
    }
}
