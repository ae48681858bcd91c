using System;
using System.Collections.Generic;
using System.Linq;
using Narrative;
using UnityEngine;
using Xunit;
using static Scenes;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NarrativeTests
{
    // runs the caption until it has shown and faded; the lines it showed in order, and the highest alpha and scale
    private static List<string> Play(NarrativePlayer player, out float alpha, out float scale)
    {
        var lines = new List<string>();
        float a = 0f, s = 0f;
        var gone = 0;
        Run(15f, () =>
        {
            var text = player.linkedTextField;
            if (text.text != null && (lines.Count == 0 || lines.Last() != text.text))
            {
                lines.Add(text.text);
            }
            a = Math.Max(a, text.color.a);
            s = Math.Max(s, player.transform.localScale.x);
            gone = Now > 0.1f && text.color.a * player.transform.localScale.x <= 0f ? gone + 1 : 0;
            return gone > 25;
        });
        alpha = a;
        scale = s;
        return lines;
    }

    [Fact]
    public void A_caption_shows_its_lines_and_fades_in_and_out_or_zooms()
    {
        var player = Caption(Starters["HideInBys"]);
        float alpha, scale;
        Assert.Equal(new[] { "Hide in a bush", "They will come out soon for a smoke!" }, Play(player, out alpha, out scale));
        Assert.Equal(1f, alpha, 2);
        Assert.Equal(0f, player.linkedTextField.color.a);

        player = Caption(Starters["HelloWorld"], true);
        Play(player, out alpha, out scale);
        Assert.Equal(1f, scale, 2);
        Assert.Equal(0f, player.transform.localScale.x);
    }

    [Fact]
    public void A_key_skipped_caption_waits_for_its_key()
    {
        var player = Caption(null);
        player.StartSequence(new NarrativeSequence(KeyCode.Space).Add("Press space").Add("Again"));
        Run(3f);
        Assert.Equal("Press space", player.linkedTextField.text);
        Run(Dt, null, KeyCode.Space);
        Run(1f);
        Assert.Equal("Again", player.linkedTextField.text);
    }

    [Theory]
    [InlineData("HelloWorld", "Hungry")]
    [InlineData("HideInBys", "Hide in a bush|They will come out soon for a smoke!")]
    [InlineData("MustEat", "Must eat before sunrise")]
    [InlineData("Scene_2", "Still Hungry|Lots of guys over there")]
    [InlineData("Scene_3", "Feel better|Now can transform into bat|Press to 2 to transform to bat|Press 1 to transform back to human")]
    [InlineData("Scene_4", "They cover each other|I might slip between them as a bat!")]
    [InlineData("Scene_6", "Now can transform into wolf!|Well, techicaly it's a cat|But someday I'll transform into wolf|press 3 to transform|can transform only at full moon")]
    public void The_level_captions_show_their_lines_in_order(string starter, string lines)
    {
        float alpha, scale;
        Assert.Equal(lines.Split('|'), Play(Caption(Starters[starter]), out alpha, out scale));
    }

    private static void Tick(float dt, params KeyCode[] released)
    {
        Engine.Clear();
        Engine.Frame(dt, released);
    }

    [Fact]
    public void A_timed_sequence_moves_on_after_each_delay_with_its_callbacks_and_events()
    {
        var log = new List<string>();
        var sequence = new NarrativeSequence(1f)
            .Add("a", e => log.Add("begin " + e.message), e => log.Add("end " + e.message))
            .Add("b", 0.5f);
        sequence.OnBegin += s => log.Add("sequence begins");
        sequence.OnMessage += e => log.Add("message " + e.message);
        sequence.OnEnd += s => log.Add("sequence ends");

        sequence.Start();
        Tick(0.6f);
        sequence.Update();
        Assert.Equal("a", sequence.CurrentReplic);
        sequence.Update();
        sequence.Update();
        Assert.Equal("b", sequence.CurrentReplic);
        sequence.Update();
        Assert.True(sequence.IsRunning);
        sequence.Update();
        Assert.False(sequence.IsRunning);
        Assert.Equal(new[] { "sequence begins", "begin a", "end a", "message b", "sequence ends" }, log);
    }

    [Fact]
    public void A_key_transition_waits_for_its_key_to_be_released()
    {
        var sequence = new NarrativeSequence(KeyCode.Space).Add("a").Add("b", KeyCode.None);
        sequence.Start();
        Tick(5f);
        sequence.Update();
        sequence.Update();
        Assert.Equal("a", sequence.CurrentReplic);
        Tick(0.02f, KeyCode.Space);
        sequence.Update();
        sequence.Update();
        Assert.Equal("b", sequence.CurrentReplic);
    }

    [Fact]
    public void Skipping_moves_to_the_next_entry_and_ends_after_the_last()
    {
        var ended = 0;
        var sequence = new NarrativeSequence(10f).Add("a", null, e => ended++).Add("b");
        sequence.OnEnd += s => ended += 10;
        sequence.Start();
        sequence.SkipMessage();
        Assert.Equal("b", sequence.CurrentReplic);
        sequence.SkipMessage();
        Assert.False(sequence.IsRunning);
        Assert.Equal(11, ended);

        sequence.ClearSequence();
        Assert.Throws<Exception>(() => sequence.Start());
    }

    [Fact]
    public void A_sequence_refuses_what_it_cannot_do()
    {
        Assert.Throws<Exception>(() => new NarrativeSequence().Add("no default policy"));
        Assert.Throws<Exception>(() => new NarrativeSequence(1f).Start());
        Assert.Throws<Exception>(() => new NarrativeSequence(1f).Add("a").SkipMessage());
        var running = new NarrativeSequence(1f).Add("a");
        running.Start();
        Assert.Throws<Exception>(() => running.Add("b"));
        Assert.Throws<Exception>(() => running.Add("b", 1f));
    }
}
