/*
 * Tests two outside links. One is an achievement command going through AdvManager to SteamManager;
 * with Steam not initialized, the run quits. The other is Http.Connect against an HttpListener on
 * a loopback port, which echoes the request's Accept-Language header so the callback's text shows
 * what Connect sent.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Alriria;
using Cymemex.Framework;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

/// <summary>Achievements through SteamManager, and Http.Connect against a server on this machine.</summary>
public class SteamHttpTests
{
    [Fact]
    public void OpeningAnAchievementMeetsSteamsRefusalAndQuits()
    {
        GameRun.Boot();
        var adv = Host.Prefab("Adv").AddComponent<AdvManager>();
        // The BaseCommand holds a single int, 3, which Convert reads into the achievement command.
        var command = new BaseCommand();
        command.intValueList.Add(3);
        var achievement = new OpenAchievement();
        achievement.Convert(command);

        // AdvManager's own hook for the scenario command; outside the extras it asks SteamManager.
        adv.OpenAchievement(achievement);

        Assert.True(Host.IsQuit);
        Assert.False(SteamManager.Initialized);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ConnectSendsItsHeaderAndHandsTheResponseToTheCallback()
    {
        GameRun.Boot();
        var port = FreePort();
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        var served = Task.Run(() =>
        {
            var ctx = listener.GetContext();
            var reply = System.Text.Encoding.UTF8.GetBytes(ctx.Request.Headers["Accept-Language"]);
            ctx.Response.StatusCode = 200;
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        });

        string text = null;
        long code = 0;
        bool failed = true;
        // The callback fills these in; text stays null until it runs, which ends the wait loop
        // below.
        new Http().Connect($"http://127.0.0.1:{port}/score", r =>
        {
            text = r.downloadHandler.text;
            code = r.responseCode;
            failed = r.isNetworkError || r.isHttpError;
        });

        var deadline = DateTime.UtcNow.AddSeconds(5);
        // Host.Step drives the frames in which the request completes and the callback runs. The
        // loop gives up after five seconds so a missing reply fails the asserts rather than
        // hanging.
        while (text == null && DateTime.UtcNow < deadline) { Host.Step(); Thread.Sleep(5); }

        // The listener task must also finish without throwing, within one second.
        Assert.True(SpinWait.SpinUntil(() => served.IsCompletedSuccessfully, 1000));
        Assert.Equal("ja", text);
        Assert.Equal(200, code);
        Assert.False(failed);
    }

    static int FreePort()
    {
        // Binding port 0 lets the OS pick a free port; the probe reads it and releases it for the
        // HttpListener.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
