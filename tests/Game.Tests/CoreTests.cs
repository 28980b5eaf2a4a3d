/*
 * Covers small core utilities, each on its own: wallet balances and transfers, the file cache and
 * its lifespan, hash checks, seeded shuffling, value validators that report changes, wrapped
 * coroutine tasks, and an action deferred to the end of the frame. Only the last test needs the
 * engine to advance a frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lorrorio.Core;
using Lorrorio.RenmeFen;
using UnityEngine;
using Xunit;

public class CoreTests : EngineTest
{
    [Fact]
    public void WalletAddsGetsAffordsSpendsAndTransfers()
    {
        Wallet wallet = new Wallet();
        wallet.Add(new CurrencyAmount(Currency.soft, 10));
        // A negative amount lowers the balance: 10 - 3 = 7.
        wallet.Add(new CurrencyAmount(Currency.soft, -3));
        Assert.Equal(7, wallet.Get(Currency.soft));
        // A currency that was never added reads as zero.
        Assert.Equal(0, wallet.Get(Currency.hard));
        Assert.True(wallet.CanAfford(new CurrencyAmount(Currency.hard, 0)));
        // Spending 8 from 7 is refused and leaves the balance as it was. That is why spending 5
        // then leaves 2.
        Assert.False(wallet.Spend(new CurrencyAmount(Currency.soft, 8)));
        Assert.True(wallet.Spend(new CurrencyAmount(Currency.soft, 5)));
        Assert.Equal(2, wallet.Get(Currency.soft));

        Wallet other = new Wallet();
        // Passing false adds the balance to the other wallet and keeps it here. Passing true then
        // moves it and empties this wallet, so the other wallet ends with 2 + 2 = 4.
        wallet.TransferTo(other, false);
        wallet.TransferTo(other, true);
        Assert.Equal(4, other.Get(Currency.soft));
        Assert.Equal(0, wallet.Get(Currency.soft));
    }

    [Fact]
    public void CacheKeepsFilesForTheirLifespan()
    {
        Assert.True(CacheUtils.PutInCache("a.bin", new byte[] { 1 }));
        // Without the overwrite flag, an existing entry is kept and the call reports false.
        Assert.False(CacheUtils.PutInCache("a.bin", new byte[] { 2 }));
        Assert.Equal(new byte[] { 1 }, CacheUtils.GetFromCache("a.bin"));
        Assert.True(CacheUtils.PutInCache("a.bin", new byte[] { 3 }, true));
        Assert.Equal(new byte[] { 3 }, CacheUtils.GetFromCache("a.bin", TimeSpan.FromMinutes(1)));

        // Backdating the file's creation time makes it older than the default lifespan. The read
        // then returns null and deletes the file.
        File.SetCreationTime(CacheUtils.GetFileCachePath("a.bin"), DateTime.Now.AddDays(-31));
        Assert.Null(CacheUtils.GetFromCache("a.bin"));
        Assert.False(File.Exists(CacheUtils.GetFileCachePath("a.bin")));
    }

    [Fact]
    public void HashVerifiesOnlyItsOwnText()
    {
        string hash = Encryption.GenerateHashString("score=10");
        Assert.True(Encryption.VerifyHash("score=10", hash));
        Assert.False(Encryption.VerifyHash("score=11", hash));
        // A well-formed hash of the wrong length fails the check.
        Assert.False(Encryption.VerifyHash("score=10", Convert.ToBase64String(new byte[] { 1, 2 })));
        // Text that is not Base64 throws rather than returning false.
        Assert.Throws<FormatException>(() => Encryption.VerifyHash("score=10", "not base64!"));
    }

    [Fact]
    public void SeededShuffleIsARepeatablePermutation()
    {
        List<int> a = Enumerable.Range(0, 20).ToList();
        List<int> b = Enumerable.Range(0, 20).ToList();
        a.Shuffle(new System.Random(7));
        b.Shuffle(new System.Random(7));
        Assert.Equal(a, b);
        // For seed 7, the result differs from the starting order. The next line shows it still
        // holds the same elements.
        Assert.NotEqual(Enumerable.Range(0, 20), a);
        Assert.Equal(Enumerable.Range(0, 20), a.OrderBy(x => x));
    }

    [Fact]
    public void ValidatorsChangeOnlyWhenTheValueChanges()
    {
        int calls = 0;
        Action changed = () => calls++;
        int v = 5;
        // 12 is clamped to 10, and the change callback runs.
        Assert.True(CoreValidator.Clamp(ref v, 12, 0, 10, changed));
        Assert.Equal(10, v);
        // Clamping 12 again gives the same 10, so the method reports no change and the callback
        // does not run.
        Assert.False(CoreValidator.Clamp(ref v, 12, 0, 10, changed));
        Assert.True(CoreValidator.Floor(ref v, -4, 0, changed));
        Assert.Equal(0, v);
        // Ceil caps the value 3 at 2.
        Assert.True(CoreValidator.Ceil(ref v, 3, 2, changed));
        Assert.Equal(2, v);
        // 2 is already below the cap of 5, so nothing changes.
        Assert.False(CoreValidator.Ceil(ref v, 2, 5, changed));
        string s = null;
        Assert.True(CoreValidator.Different(ref s, "x", changed));
        Assert.False(CoreValidator.Different(ref s, "x", changed));
        // Four calls, one for each call above that returned true.
        Assert.Equal(4, calls);
    }

    /// <summary>
    /// Logs 1 before its only yield and 2 after it.
    /// </summary>
    private static IEnumerator Steps(List<int> log)
    {
        log.Add(1);
        yield return null;
        log.Add(2);
    }

    [Fact]
    public void CoreTaskPrimesOnceAndResetableStartsOver()
    {
        List<int> log = new List<int>();
        CoreTask task = CoreTask.Wrap(Steps(log));
        Assert.True(task.Prime());
        Assert.True(task.MoveNext());
        Assert.Equal(new[] { 1 }, log);
        // After the second step the wrapped enumerator has finished, so the task reports Done.
        Assert.False(task.MoveNext());
        Assert.True(task.Done);

        log.Clear();
        // Reset calls the factory again, so a second run logs 1 once more, giving 1, 2, 1.
        CoreTaskResetable resetable = CoreTaskResetable.WrapResetable(() => Steps(log));
        resetable.MoveNext();
        resetable.MoveNext();
        Assert.True(resetable.Done);
        resetable.Reset();
        Assert.False(resetable.Done);
        resetable.MoveNext();
        Assert.Equal(new[] { 1, 2, 1 }, log);
    }

    [Fact]
    public void ActionNextFrameRunsAtTheEndOfTheFrame()
    {
        CoroutineHelper helper = new GameObject("helper").AddComponent<CoroutineHelper>();
        bool ran = false;
        helper.ExecuteActionNextFrame(() => ran = true);
        // Nothing runs before the frame ends.
        Assert.False(ran);
        Frames(1);
        Assert.True(ran);
    }
}
