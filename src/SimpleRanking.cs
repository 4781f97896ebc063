/*
 * The net ranking client: sends to the ranking server over HTTP (the address is the setting
 * RANKING_URL, by default this machine's http://127.0.0.1:18080/) and is polled each frame through
 * checkEnd until the reply (a Json) is in. The first use registers the player's name and keeps the
 * user id and pass in sd.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// WAIT while the request runs; OK once the reply is parsed into down; NOPHP when no HTTP status
/// came back (no connection, timeout, cancel); ERROR when the server sent a failing status.
/// </summary>
public class SimpleRanking
{
    public enum Result
    {
        WAIT = 0,
        OK,
        NOPHP,
        ERROR,
    }

    /// <summary>
    /// Shared by every instance; a request still running after 15 seconds is cancelled, which
    /// checkEnd reports as NOPHP.
    /// </summary>
    private static readonly HttpClient http = new HttpClient() { Timeout = TimeSpan.FromSeconds(15) };

    private My.GameData gd;
    private SimpleRankingData rd;
    private Canvas canvas;

    /// <summary>
    /// The one request in flight: each send replaces it, so only the latest reply is seen; checkEnd
    /// needs a send first.
    /// </summary>
    private Task<string> task;
    private Json down;

    public void init(My.GameData gd, SimpleRankingData rd, Canvas canvas)
    {
        this.gd = gd;
        this.rd = rd;
        this.canvas = canvas;
    }

    /// <summary>
    /// Commands are appended as they are, so the base must end with a slash, as the default does.
    /// </summary>
    private static string getURL()
    {
        string url = Environment.GetEnvironmentVariable("RANKING_URL");
        if (url == null || url.Length == 0)
            url = "http://127.0.0.1:18080/";
        return url;
    }

    private void send(string cmd, Dictionary<string, string> para)
    {
        // post runs up to its first await before returning, so the request is under way when send
        // returns.
        task = post(getURL() + cmd, para);
    }

    private static async Task<string> post(string url, Dictionary<string, string> para)
    {
        HttpResponseMessage res = await http.PostAsync(url, new FormUrlEncodedContent(para));
        // A failing status throws here with StatusCode set, which checkEnd turns into ERROR.
        res.EnsureSuccessStatusCode();
        return await res.Content.ReadAsStringAsync();
    }

    // 通信の終わりを見る
    public Result checkEnd()
    {
        if (task.IsCompleted == false)
            return Result.WAIT;
        if (task.IsFaulted || task.IsCanceled)
        {
            // A faulted task wraps its error in an AggregateException; only an
            // HttpRequestException with a status code shows the server answered. A cancelled task
            // has no Exception, giving NOPHP.
            HttpRequestException e = task.Exception == null ? null : task.Exception.InnerException as HttpRequestException;
            // つながらない
            if (e == null || e.StatusCode == null)
                return Result.NOPHP;
            return Result.ERROR;
        }
        down = new Json(task.Result);
        return Result.OK;
    }

    public Json getDownData()
    {
        return down;
    }

    private Dictionary<string, string> user()
    {
        // Read from gd.sd at each call, so requests after firstLoop stores a registration carry
        // the new id and pass.
        return new Dictionary<string, string>() { { "userid", gd.sd.userID }, { "pass", gd.sd.userPass } };
    }

    // スコア送信
    public void rankingScoreAdd(int rankingIndex, int score, SaveData sd)
    {
        Dictionary<string, string> para = user();
        para["board"] = string.Empty + rankingIndex;
        para["score"] = string.Empty + score;
        // The play details come from the sd argument, the id and pass from gd.sd.
        para["f"] = string.Empty + sd.rankSendData.op_f;
        para["lv"] = string.Empty + sd.rankSendData.op_lv;
        para["kill"] = string.Empty + sd.rankSendData.op_kill;
        para["time"] = string.Empty + sd.rankSendData.op_time;
        para["replay"] = string.Empty + sd.rankSendData.op_over;
        send("add", para);
    }

    // 順位 fromRank～toRank を受け取る
    public void rankingInfoGet(int rankingIndex, int fromRank, int toRank)
    {
        Dictionary<string, string> para = user();
        para["board"] = string.Empty + rankingIndex;
        para["from"] = string.Empty + fromRank;
        para["to"] = string.Empty + toRank;
        send("get", para);
    }

    // 今日の順位報酬がまだか
    public void rankingCheckResult()
    {
        send("result", user());
    }

    // 初回登録
    private GameObject ob_entry;
    private InputField input_name;
    private string entry_name;
    /// <summary>
    /// Never cleared here: first_end once an id exists or registration succeeds, first_cancel on
    /// cancel or a failed request, first_nophp with it when the server was unreachable.
    /// </summary>
    private bool first_end, first_cancel, first_nophp;

    public void firstStart()
    {
        // A stored id means the player is registered, so no dialog is built and no request is
        // sent.
        if (gd.sd.userID.Length > 0)
        {
            first_end = true;
            return;
        }
        ob_entry = new GameObject("RankingEntry", typeof(RectTransform));
        ob_entry.transform.SetParent(canvas.transform);
        Text text = makeParts("Text", typeof(Text)).GetComponent<Text>();
        if (SaveData.isJapanese()) text.text = "ランキングに登録する名前を入れてください";
        else text.text = "Enter your name for the ranking";
        input_name = makeParts("InputField_name", typeof(InputField)).GetComponent<InputField>();
        makeParts("Button_ok", typeof(Button)).GetComponent<Button>().onClick.AddListener(buttonOK);
        makeParts("Button_cancel", typeof(Button)).GetComponent<Button>().onClick.AddListener(buttonCancel);
    }

    private GameObject makeParts(string name, Type type)
    {
        GameObject ob = new GameObject(name, typeof(RectTransform), type);
        ob.transform.SetParent(ob_entry.transform);
        return ob;
    }

    private void buttonOK()
    {
        string name = input_name.text.Trim();
        // A blank name is ignored and the dialog stays open.
        if (name.Length == 0)
            return;
        My.GameData.seOK();
        UnityEngine.Object.Destroy(ob_entry);
        entry_name = name;
        send("regist", new Dictionary<string, string>() { { "name", name } });
    }

    private void buttonCancel()
    {
        My.GameData.seCancel();
        UnityEngine.Object.Destroy(ob_entry);
        first_cancel = true;
    }

    public void firstLoop()
    {
        // task stays null until OK is pressed, so polling before then, or after a cancel, does
        // nothing.
        if (task == null)
            return;
        Result result = checkEnd();
        if (result == Result.WAIT)
            return;
        if (result == Result.OK)
        {
            // The name is what the player typed; only id and pass are read from the reply.
            rd.userName = entry_name;
            gd.sd.userID = down.getStr("userid");
            gd.sd.userPass = down.getStr("pass");
            gd.save();
            first_end = true;
            return;
        }
        first_nophp = (result == Result.NOPHP);
        first_cancel = true;
    }

    public bool isFirstEnd()
    {
        return first_end;
    }

    public bool isFirstCancel()
    {
        return first_cancel;
    }

    public bool isFirstNoPHP()
    {
        return first_nophp;
    }
}
