/*
 * Plays the game through Program.Command as a player would, with clicks on captions, escape and
 * waits, and checks the text screen from Program.Show. It also checks the static state the game
 * keeps: the Generator instance with its columns and colour lists, the score and the squares'
 * speed scale. Each test begins on the main menu, because the constructor rebuilds the scenes and
 * loads the menu first. Run fails a test as soon as any command is refused.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so that xunit runs these one at a time: the engine's state is static.
public class GameTests
{
    /// <summary>
    /// xunit makes a new instance for each test, so Start runs before every one: it reloads the
    /// menu and sets hasQuit back to false.
    /// </summary>
    public GameTests()
    {
        Program.Start();
    }

    /// <summary>
    /// Command returns null only when it ran the command, so any refusal message fails the
    /// assertion.
    /// </summary>
    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.Null(Program.Command(command));
        }
    }

    /// <summary>
    /// Index 0 of a column is its lowest square, which is the active, fully opaque one.
    /// </summary>
    static string ColorOfFirstColumn()
    {
        return Program.colors[Generator.instance.columns[0][0].colorIndex];
    }

    /// <summary>
    /// After two seconds of falling, a click on the first column's colour must score, and escape
    /// must then show the lost screen with that same score.
    /// </summary>
    static void ScoreAndLose()
    {
        Run("wait 2", "click " + ColorOfFirstColumn(), "escape");
        Assert.NotEqual(0, Generator.score);
        Assert.Contains("You lost!\nYour score: " + Generator.score + "\n", Program.Show());
    }

    [Fact]
    public void MenuPlayStartsAGameAndEscapeQuits()
    {
        Run("click Play");
        Assert.EndsWith("[red]\n[green]\n[blue]\n[yellow]\n[pink]\nScore: 0\n", Program.Show());

        Program.Start();
        Run("escape");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void NewGameStacksEightColumnsAboveTheTopEdge()
    {
        Run("click Play");
        Generator generator = Generator.instance;
        Assert.Equal(8, generator.columns.Count);
        Assert.Equal(8, generator.colorSquares.Sum(list => list.Count));
        for (int i = 0; i < 8; i++)
        {
            List<Square> column = generator.columns[i];
            Assert.Equal(16, column.Count);
            Assert.Contains(column[0], generator.colorSquares[column[0].colorIndex]);
            for (int k = 0; k < column.Count; k++)
            {
                Assert.Equal(-3.5f + i, column[k].transform.position.x);
                // Square k of a column starts k units above 8.5, checked to one decimal place.
                Assert.Equal(8.5f + k, column[k].transform.position.y, 1);
                Assert.Equal(k == 0 ? 1f : 0.6f, column[k].spriteRenderer.material.color.a);
            }
        }
        Assert.Equal(-6.515f, generator.GetComponent<LineRenderer>().positions[0].y, 3);
    }

    [Fact]
    public void SquareReachingTheDeadLineOrEscapeEndsTheGame()
    {
        // At a sixtieth of a second per frame, wait 46 runs round(46 × 60) = 2760 frames; the game
        // is still going then and over within one more second.
        Run("click Play", "wait 46");
        Assert.EndsWith("Score: 0\n", Program.Show());
        Run("wait 1");
        Assert.EndsWith("You lost!\nYour score: 0\n[Replay]\n[Main Menu]\n", Program.Show());

        Program.Start();
        Run("click Play", "escape");
        Assert.Contains("You lost!", Program.Show());
    }

    [Fact]
    public void ColorButtonRecyclesItsActiveSquaresAndScores()
    {
        Run("click Play", "wait 2");
        Generator generator = Generator.instance;
        int color = generator.columns[0][0].colorIndex;
        List<Square> cleared = generator.colorSquares[color].ToList();
        Run("click " + Program.colors[color]);

        foreach (Square square in cleared)
        {
            List<Square> column = generator.columns[square.columnIndex];
            Assert.Same(square, column[column.Count - 1]);
            Assert.Equal(0.6f, square.spriteRenderer.material.color.a);
            Assert.Contains(column[0], generator.colorSquares[column[0].colorIndex]);
            Assert.Equal(1f, column[0].spriteRenderer.material.color.a);
        }
        // For example, 3 cleared squares give (int)(3 × 0.501 × 10) = (int)15.03 = 15.
        Assert.Equal((int)(cleared.Count * 0.501f * 10), Generator.score);
        Assert.Equal(0.501f, Square.speedScale, 5);

        // Each colour once clears every square on screen; the new active ones are still above the top.
        foreach (string name in Program.colors)
        {
            Run("click " + name);
        }
        int score = Generator.score;
        // The new active squares are still above the top edge, so clicking their colour must leave
        // the score unchanged.
        Run("click " + ColorOfFirstColumn());
        Assert.Equal(score, Generator.score);
    }

    [Fact]
    public void LostScreenReplaysOrGoesBackToTheMenu()
    {
        Run("click Play");
        ScoreAndLose();
        Run("click Replay");
        Assert.EndsWith("Score: 0\n", Program.Show());

        ScoreAndLose();
        Run("click Main Menu");
        // The menu shows nothing but its Play button.
        Assert.Equal("[Play]\n", Program.Show());
        Run("click Play");
        Assert.EndsWith("Score: 0\n", Program.Show());
    }
}
