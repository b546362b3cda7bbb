/*
 * Console program that uses the Agilent 34970 COM interop driver to print driver identity,
 * initialize the driver in simulation mode, print the instrument's identity, then either configure
 * and fetch a DC voltage scan or report that the 34901A module is missing. Afterwards it reads the
 * instrument error queue until it returns code 0. If an exception's message mentions an instrument
 * error, the catch block drains the queue the same way. The finally block closes the driver
 * whenever it was created and initialized.
 */
using System;
using Agilent.Agilent34970.Interop;

namespace _34970A_scan_and_display
{
    public class App
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Agilent34970   driver = null;

            try
            {
                driver = new Agilent34970Class();

                // These identity properties describe the driver itself, so they are read before
                // Initialize; the instrument-specific ones follow it.
                String identifier = driver.Identity.Identifier;
                Console.WriteLine("Identifier: {0}", identifier);

                String revision = driver.Identity.Revision;
                Console.WriteLine("Revision: {0}", revision);

                String vendor = driver.Identity.Vendor;
                Console.WriteLine("Vendor: {0}", vendor);

                string resourceDescriptor = "GPIB0::5::INSTR";
                string initOptions;
                initOptions = "QueryInstrStatus=true, Simulate=true";
                string identQuery;
                identQuery = "DriverSetup= Model=, Trace=false";
                // The combined option string is "QueryInstrStatus=true, Simulate=true,DriverSetup=
                // Model=, Trace=false"; Simulate=true lets Initialize succeed without hardware at
                // GPIB address 5.
                driver.Initialize(resourceDescriptor, true, true, initOptions + "," + identQuery);
                Console.WriteLine("  Driver Initialized");

                String model = driver.Identity.InstrumentModel;
                Console.WriteLine("InstrumentModel: {0}", model);

                String firmwareRev = driver.Identity.InstrumentFirmwareRevision;
                Console.WriteLine("InstrumentFirmwareRevision: {0}", firmwareRev);

                String manufacturer = driver.Identity.InstrumentManufacturer;
                Console.WriteLine("InstrumentManufacturer: {0}\n", manufacturer);
                
                int     channel  = 0;

                if (channel != 0)
                {
                    // configure a 10V scan that will run twenty times.
                    int minCh = channel + 1;
                    // The range string covers ten channels after the base, e.g. channel 100 gives
                    // "101:110".
                    int maxCh = channel + 10;
                    String chStr1 
                        = minCh.ToString()
                        + ":"
                        + maxCh.ToString();
                    driver.Voltage.DCVoltage.Configure(chStr1, 
                                                    10.0,
                                                    0.01);
                    // SweepCount takes a double, so the twenty sweeps are passed as 20.0.
                    driver.Scan.SweepCount = 20.0;

                    // Run Scan
                    Double[] returned = driver.Scan.Fetch();

                    // display measurements
                    Console.WriteLine("Points: {0}    Data: ", returned.Length);
                    for (int i = 0; i < returned.Length; i++)
                        Console.Write("{0}, ", returned.GetValue(i));
                    Console.WriteLine();
                }
                else
                    // else must not have 34901A
                    Console.WriteLine("34901A Mux Module not found\n");

                //  check for any errors
                int code = -1;
                String description = null;

                //  read out all of the errors in the queue and display them
                Console.WriteLine("");
                // Starting code at -1 makes the loop query at least once; it stops only when
                // ErrorQuery reports code 0, which means the queue is empty.
                while (code != 0)
                {
                    driver.Utility.ErrorQuery(ref code, ref description);
                    Console.WriteLine("ErrorQuery: {0}, {1}", code, description);
                }
            }
            catch(Exception err)
            {
                Console.WriteLine(err.Message);

                int code = -1;
                
                // The queue is drained only for exceptions whose message contains this text; any
                // other exception is just printed.
                if (err.Message.IndexOf("Instrument error detected.")!=-1)
                {
                    String description = null;

                    //  read out all of the errors in the queue and display them
                    Console.WriteLine("");
                    while (code != 0)
                    {
                        driver.Utility.ErrorQuery(ref code, ref description);
                        Console.WriteLine("ErrorQuery: {0}, {1}", code, description);
                    }
                }
            }
            finally
            {
                // Close the driver
                if ((driver != null) && (driver.Initialized))
                {
                    // Close is skipped if construction or Initialize failed, since Initialized is
                    // false or driver is still null.
                    driver.Close();
                    Console.WriteLine("  Driver Closed");
                }
            }

            // Wait for user to read the console until pressing return
            Console.WriteLine("\nDone - Press Enter to Exit");
            // Blocking on ReadLine keeps the console window open until Enter is pressed.
            Console.ReadLine();
        }
    }
}
