/*
 * Runs StorageController against real folders on this machine. Each call returns a step-by-step
 * task, and Last drives that task to its end to read the final status, data or error. The tests
 * cover three kinds of storage: persistent storage, which can be written, and streaming and
 * resource storage, which can only be read. In each, a ConfiguredItem's Id is the subfolder, and
 * the asset name is the path inside it. Temporary assets sit beside the real one until CommitAsset
 * replaces it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Lorrorio.ContentManager;
using Lorrorio.ContentManager.Storage;
using Lorrorio.Core;
using Lorrorio.Core.Generic;
using Lorrorio.Unity.BuildTools;
using UnityEngine;
using Xunit;

/// <summary>StorageController over this machine's folders: persistent data (writable), streaming assets and resources (read-only).</summary>
public class StorageTests : EngineTest
{
    private const ConfiguredItemStorageId _persistent = ConfiguredItemStorageId.persistent;
    private const string _abcHash = "900150983cd24fb0d6963f7d28e17f72"; // MD5 of "abc"
    /// <summary>
    /// xUnit makes a new test-class instance per test, so each test gets its own controller.
    /// </summary>
    private readonly StorageController _storage = new StorageController();
    /// <summary>
    /// Its Id, "levels", is the folder name under each storage root, as the path check below shows.
    /// </summary>
    private readonly ConfiguredItem _item = new ConfiguredItem { Id = "levels" };

    public class LevelPack
    {
        public string Name;
        public int[] Levels;
    }

    /// <summary>Runs a task to its end and returns its last status.</summary>
    private static T Last<T>(IEnumerator<T> task)
    {
        // Stays default if the task yields nothing, so a task with no steps gives null or zero.
        T last = default(T);
        while (task.MoveNext())
        {
            last = task.Current;
        }
        return last;
    }

    [Fact]
    public void SavedAssetExistsAndLoadsAsSavedWithItsHash()
    {
        byte[] bytes = Encoding.UTF8.GetBytes("abc");
        Assert.Equal(TaskEnumeratorState.Success, Last(_storage.SaveAsset(_persistent, _item, "level1.txt", bytes)).State);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "levels", "level1.txt")));
        Assert.True(_storage.DoesAssetExists(_persistent, _item, "level1.txt"));
        // The same file name under another item is a different folder, so it does not exist there.
        Assert.False(_storage.DoesAssetExists(_persistent, new ConfiguredItem { Id = "other" }, "level1.txt"));
        // UTF-8 "abc" is 3 bytes.
        Assert.Equal(3, _storage.FindAssetSize(_persistent, _item, "level1.txt"));
        Assert.Equal(bytes, Last(_storage.LoadAsset<byte[]>(_persistent, _item, "level1.txt")).Data);
        // The same stored bytes also load as text.
        Assert.Equal("abc", Last(_storage.LoadAsset<string>(_persistent, _item, "level1.txt")).Data);
        Assert.Equal(_abcHash, Last(_storage.DigestAsset(_persistent, _item, "level1.txt")).Data);
    }

    [Fact]
    public void CommittedTemporaryAssetBecomesTheAssetUntilDeleted()
    {
        Last(_storage.SaveAsset(_persistent, _item, "pack.bin", new byte[] { 1 }));
        // The temporary copy is kept apart from the asset. The asset stays 1 byte while the
        // temporary one is 2.
        Last(_storage.SaveTemporaryAsset(_persistent, _item, "pack.bin", new byte[] { 2, 3 }));
        Assert.True(_storage.DoesTemporaryAssetExist(_persistent, _item, "pack.bin"));
        Assert.Equal(2, _storage.FindTemporaryAssetSize(_persistent, _item, "pack.bin"));
        Assert.Equal(1, _storage.FindAssetSize(_persistent, _item, "pack.bin"));

        Assert.Equal(TaskEnumeratorState.Success, Last(_storage.CommitAsset(_persistent, _item, "pack.bin")).State);
        Assert.False(_storage.DoesTemporaryAssetExist(_persistent, _item, "pack.bin"));
        Assert.Equal(new byte[] { 2, 3 }, Last(_storage.LoadAsset<byte[]>(_persistent, _item, "pack.bin")).Data);
        // After the commit no temporary asset is left, so a second commit ends in an error.
        Assert.Equal(TaskEnumeratorState.Error, Last(_storage.CommitAsset(_persistent, _item, "pack.bin")).State);

        Assert.Equal(TaskEnumeratorState.Success, Last(_storage.DeleteAsset(_persistent, _item, "pack.bin")).State);
        Assert.False(_storage.DoesAssetExists(_persistent, _item, "pack.bin"));
    }

    [Fact]
    public void AssetIsValidOnlyWhileItsDigestIsTheGivenHash()
    {
        Last(_storage.SaveAsset(_persistent, _item, "a.txt", "abc"));
        Assert.True(_storage.IsAssetValid(_persistent, _item, "a.txt", _abcHash));
        // Saving again overwrites the file, so the stored hash no longer matches.
        Last(_storage.SaveAsset(_persistent, _item, "a.txt", "abd"));
        Assert.False(_storage.IsAssetValid(_persistent, _item, "a.txt", _abcHash));
        // A missing file reports invalid rather than failing.
        Assert.False(_storage.IsAssetValid(_persistent, _item, "b.txt", _abcHash));
    }

    [Fact]
    public void LoadJsonReadsTheSavedObjectAndFailsOnBrokenJson()
    {
        Last(_storage.SaveAsset(_persistent, _item, "pack.json", "{\"Name\":\"forest\",\"Levels\":[1,2]}"));
        LevelPack pack = Last(_storage.LoadJson<LevelPack>(_persistent, _item, "pack.json")).Data;
        Assert.Equal("forest", pack.Name);
        Assert.Equal(new[] { 1, 2 }, pack.Levels);

        Last(_storage.SaveAsset(_persistent, _item, "pack.json", "{\"Name\":"));
        // Truncated JSON comes back as an error in the status, not as a thrown exception.
        Assert.Equal(ErrorCode.UnhandledException, Last(_storage.LoadJson<LevelPack>(_persistent, _item, "pack.json")).Error.Code);
    }

    [Fact]
    public void ReadOnlyStorageRefusesWritesAndAMissingAssetFails()
    {
        ITaskEnumeratorStatus saved = Last(_storage.SaveAsset(ConfiguredItemStorageId.streaming, _item, "a.txt", "abc"));
        Assert.Equal(TaskEnumeratorState.Error, saved.State);
        // Writing to streaming storage is refused with its own error code.
        Assert.Equal(ErrorCode.StorageNotWritable, saved.Error.Code);

        Error missing = Last(_storage.LoadAsset<string>(ConfiguredItemStorageId.streaming, _item, "a.txt")).Error;
        Assert.Equal(ErrorCode.Other, missing.Code);
        // The error message names the full path it looked for.
        Assert.Contains(Path.Combine(Application.streamingAssetsPath, "levels", "a.txt"), missing.Message);
    }

    [Fact]
    public void ResourcesStorageLoadsTextBytesAndTextures()
    {
        ConfiguredItemStorageId resource = ConfiguredItemStorageId.resource;
        string file = Path.Combine(Resources.Folder, "Localization.json");
        Assert.Equal(File.ReadAllText(file), Last(_storage.LoadAsset<string>(resource, _item, "Localization.json")).Data);
        string folder = Path.Combine(Resources.Folder, "StorageTests");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "Localization.json"), "sub");
        try
        {
            // A slash in the asset name reaches into a subfolder of resources.
            Assert.Equal("sub", Last(_storage.LoadAsset<string>(resource, _item, "StorageTests/Localization.json")).Data);
        }
        finally
        {
            // Removed in finally, so a failed assert does not leave the folder behind for later
            // tests.
            Directory.Delete(folder, true);
        }
        Assert.Equal(File.ReadAllBytes(file), Last(_storage.LoadAsset<byte[]>(resource, _item, "Localization.json")).Data);
        // A texture loaded from resources takes the file name without its extension.
        Assert.Equal("Placeholder", Last(_storage.LoadAsset<Texture2D>(resource, _item, "Placeholder.png")).Data.name);

        Assert.Equal(ErrorCode.Other, Last(_storage.LoadAsset<string>(resource, _item, "Missing.txt")).Error.Code);
        // Resource storage has no reader that turns this file into an AudioClip.
        Assert.Equal(ErrorCode.DataReaderImplementationNotFound, Last(_storage.LoadAsset<AudioClip>(resource, _item, "Placeholder.png")).Error.Code);
    }

    [Fact]
    public void TaskEnumeratorRunsAStorageTaskToItsEnd()
    {
        Last(_storage.SaveAsset(_persistent, _item, "a.txt", "abc"));
        using (TaskEnumerator<string> request = _storage.LoadAsset<string>(_persistent, _item, "a.txt").ToTaskEnumerator())
        {
            List<float> progress = new List<float>();
            while (request.MoveNext())
            {
                progress.Add(request.Progress);
            }
            // Loading a small local file takes two steps, and both report progress 1.
            Assert.Equal(new[] { 1f, 1f }, progress);
            Assert.True(request.HasSucceeded);
            Assert.Equal("abc", request.Data);
        }
        using (TaskEnumerator<string> request = _storage.LoadAsset<string>(_persistent, _item, "b.txt").ToTaskEnumerator())
        {
            while (request.MoveNext())
            {
            }
            Assert.False(request.HasSucceeded);
            // A failed request leaves Data at its default.
            Assert.Null(request.Data);
            Assert.Equal(ErrorCode.Other, request.Error.Code);
        }
    }
}
