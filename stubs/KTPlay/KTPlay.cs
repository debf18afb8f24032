// Stand-in for the KTPlay community SDK (KTPlay, KTPlayLeaderboard, KTAccountManager, KTUser, KTError,
// KTPlayAndroid), written from the game's calls only. The service can't be had: sign-in is local,
// reported scores are kept in memory and listed back sorted per board, the community window and the
// screenshot share are logged, and rewards reach the game only when the host dispatches them.
// Callbacks are the game's `void X(string)` methods: the stand-in keeps each result under a key
// string, calls back with that key, and the game's XxxCallbackParams(key) reads the result back.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The stand-in's memory: callback results by key, scores per board, the signed-in user.</summary>
static class KTStore
{
    static readonly Dictionary<string, object> results = new Dictionary<string, object>();
    static int next;
    public static readonly Dictionary<string, List<KTUser>> boards = new Dictionary<string, List<KTUser>>();
    public static KTUser user;
    public static MonoBehaviour rewardsOwner;
    public static Action<string> rewardsCallback;

    static KTStore()
    {
        Host.Resetting += () =>
        {
            results.Clear();
            boards.Clear();
            user = null;
            rewardsOwner = null;
            rewardsCallback = null;
        };
    }

    /// <summary>Keeps the result and calls back with its key, if the receiver still exists.</summary>
    public static void Answer(MonoBehaviour owner, Action<string> callback, object result)
    {
        if (callback == null || owner == null)
        {
            return;
        }
        string key = "kt" + (++next);
        results[key] = result;
        callback(key);
    }

    public static T Result<T>(string key) where T : class
    {
        return (T)results[key];
    }

    /// <summary>The board's entries, best first, ranked from 1.</summary>
    public static ArrayList Page(List<KTUser> entries, int start, int count)
    {
        List<KTUser> sorted = new List<KTUser>(entries);
        sorted.Sort((a, b) => b.score.CompareTo(a.score));
        ArrayList page = new ArrayList();
        for (int i = Math.Max(start, 0); i < sorted.Count && page.Count < count; i++)
        {
            page.Add(new KTUser { nickname = sorted[i].nickname, score = sorted[i].score, rank = i + 1 });
        }
        return page;
    }

    public static List<KTUser> Board(string boardId)
    {
        List<KTUser> entries;
        if (!boards.TryGetValue(boardId, out entries))
        {
            entries = new List<KTUser>();
            boards[boardId] = entries;
        }
        return entries;
    }
}

public class KTError
{
}

public class KTUser
{
    public string nickname;
    public long score;
    public int rank;
}

public static class KTPlay
{
    public class KTPlayRewardsItem
    {
        public string typeId;
        public double value;
    }

    public class KTPlayCallbackParams
    {
        public enum KTPlayEvent
        {
            KT_PLAY_EVENT_DISPATCHED_REWARDS,
            KT_PLAY_EVENT_ON_ERROR
        }

        public KTPlayEvent KTPlayEventResult;
        public ArrayList rewards = new ArrayList();
        public KTError playError;

        public KTPlayCallbackParams(string param)
        {
            KTPlayCallbackParams kept = KTStore.Result<KTPlayCallbackParams>(param);
            KTPlayEventResult = kept.KTPlayEventResult;
            rewards = kept.rewards;
        }

        internal KTPlayCallbackParams()
        {
        }
    }

    public static void SetDidDispatchRewardsCallback(MonoBehaviour owner, Action<string> callback)
    {
        KTStore.rewardsOwner = owner;
        KTStore.rewardsCallback = callback;
    }

    public static void ShowInterstitialNotification()
    {
        Debug.Log("KTPlay stand-in: no interstitial notification");
    }

    /// <summary>The community window.</summary>
    public static void Show()
    {
        Debug.Log("KTPlay stand-in: community window opened");
    }

    /// <summary>Host side: the service dispatches rewards (type id, value) to the registered callback.</summary>
    public static bool DispatchRewards(params KTPlayRewardsItem[] items)
    {
        if (KTStore.rewardsCallback == null || KTStore.rewardsOwner == null)
        {
            return false;
        }
        KTPlayCallbackParams result = new KTPlayCallbackParams();
        result.KTPlayEventResult = KTPlayCallbackParams.KTPlayEvent.KT_PLAY_EVENT_DISPATCHED_REWARDS;
        result.rewards.AddRange(items);
        KTStore.Answer(KTStore.rewardsOwner, KTStore.rewardsCallback, result);
        return true;
    }
}

public static class KTPlayAndroid
{
    public static void ShareScreenshotToKT(string description)
    {
        Debug.Log("KTPlay stand-in: screenshot shared: " + description);
    }
}

public static class KTAccountManager
{
    public class KTAccountManagerCallbackParams
    {
        public enum KTAccountManagerEvent
        {
            KT_ACCOUNT_MANAGER_EVENT_USER_LOGIN,
            KT_ACCOUNT_MANAGER_EVENT_ON_ERROR
        }

        public KTAccountManagerEvent accountManagerEventResult;
        public KTUser oneUser;
        public KTError playError;

        public KTAccountManagerCallbackParams(string param)
        {
            accountManagerEventResult = KTAccountManagerEvent.KT_ACCOUNT_MANAGER_EVENT_USER_LOGIN;
            oneUser = KTStore.Result<KTUser>(param);
        }
    }

    public static bool IsLoggedIn()
    {
        return KTStore.user != null;
    }

    /// <summary>No login window can be shown: the player is signed in at once as the local user.</summary>
    public static void ShowLoginView(bool closeable, MonoBehaviour owner, Action<string> callback)
    {
        KTStore.user = new KTUser { nickname = "我" };
        Debug.Log("KTPlay stand-in: signed in as " + KTStore.user.nickname);
        KTStore.Answer(owner, callback, KTStore.user);
    }
}

public static class KTPlayLeaderboard
{
    /// <summary>Nickname of this device's scores when nobody is signed in.</summary>
    public const string Guest = "游客";

    public class KTLeaderboardPaginator
    {
        public ArrayList items = new ArrayList();
    }

    public class KTLeaderboardCallbackParams
    {
        public enum KTLeaderboardEvent
        {
            SUCCESS_SUBMIT,
            FAILED,
            KT_PLAY_LEADERBOARD_RESULT_GLOBAL_LEADERBOARD,
            KT_PLAY_LEADERBOARD_RESULT_FRIEND_LEADERBOARD
        }

        public KTLeaderboardEvent leaderboardEventResult;
        public KTError playError;
        public KTLeaderboardPaginator globalLeaderboardPaginator;
        public KTLeaderboardPaginator friendLeaderboardPaginator;

        public KTLeaderboardCallbackParams(string param)
        {
            KTLeaderboardCallbackParams kept = KTStore.Result<KTLeaderboardCallbackParams>(param);
            leaderboardEventResult = kept.leaderboardEventResult;
            globalLeaderboardPaginator = kept.globalLeaderboardPaginator;
            friendLeaderboardPaginator = kept.friendLeaderboardPaginator;
        }

        internal KTLeaderboardCallbackParams(KTLeaderboardEvent result)
        {
            leaderboardEventResult = result;
        }
    }

    /// <summary>Keeps each player's best score on the board.</summary>
    public static void ReportScore(int score, string boardId, MonoBehaviour owner, Action<string> callback)
    {
        Report(KTStore.user != null ? KTStore.user.nickname : Guest, score, boardId);
        KTStore.Answer(owner, callback, new KTLeaderboardCallbackParams(KTLeaderboardCallbackParams.KTLeaderboardEvent.SUCCESS_SUBMIT));
    }

    /// <summary>Host side: a score reported by another player.</summary>
    public static void Report(string nickname, int score, string boardId)
    {
        List<KTUser> entries = KTStore.Board(boardId);
        KTUser entry = entries.Find(u => u.nickname == nickname);
        if (entry == null)
        {
            entries.Add(new KTUser { nickname = nickname, score = score });
        }
        else if (score > entry.score)
        {
            entry.score = score;
        }
    }

    public static void GlobalLeaderboard(string boardId, int start, int count, MonoBehaviour owner, Action<string> callback)
    {
        KTLeaderboardCallbackParams result = new KTLeaderboardCallbackParams(KTLeaderboardCallbackParams.KTLeaderboardEvent.KT_PLAY_LEADERBOARD_RESULT_GLOBAL_LEADERBOARD);
        result.globalLeaderboardPaginator = new KTLeaderboardPaginator { items = KTStore.Page(KTStore.Board(boardId), start, count) };
        KTStore.Answer(owner, callback, result);
    }

    /// <summary>The signed-in player has no friends here: the friends board holds the player alone.</summary>
    public static void FriendsLeaderboard(string boardId, int start, int count, MonoBehaviour owner, Action<string> callback)
    {
        List<KTUser> mine = KTStore.user == null ? new List<KTUser>() : KTStore.Board(boardId).FindAll(u => u.nickname == KTStore.user.nickname);
        KTLeaderboardCallbackParams result = new KTLeaderboardCallbackParams(KTLeaderboardCallbackParams.KTLeaderboardEvent.KT_PLAY_LEADERBOARD_RESULT_FRIEND_LEADERBOARD);
        result.friendLeaderboardPaginator = new KTLeaderboardPaginator { items = KTStore.Page(mine, start, count) };
        KTStore.Answer(owner, callback, result);
    }
}
