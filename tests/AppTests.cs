/*
 * Runs the program's Main against the simulated instrument with console output captured, then
 * checks the text it printed.
 */
using System;
using System.IO;
using Xunit;

public class AppTests
{
    [Fact]
    public void MainRunsThroughTheSimulatedInstrument()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // A single blank input line lets any console read inside Main return instead of waiting
        // for a keypress.
        Console.SetIn(new StringReader("\n"));

        _34970A_scan_and_display.App.Main(new string[0]);

        string text = output.ToString();
        Assert.Contains("InstrumentModel: 34970A", text);
        Assert.Contains("34901A Mux Module not found", text);
        Assert.Contains("ErrorQuery: 0, No error", text);
        Assert.Contains("Driver Closed", text);
    }
}
