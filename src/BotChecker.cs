/*
 * Decides whether a recorded interaction stream looks automated and writes the verdict as a
 * boolean "isBot" property on the caller's JSON object. runBotCheck reads the event type from the
 * first element of the data array. It sends mouse data ("c") on desktop to findMouseBot, and text
 * data ("f" or "fa") to findKeyboardBot on desktop or to findMobileTextBot on any other device.
 * Each finder walks its timing array once, turning events into intervals, durations and sensor
 * magnitudes that feed per-feature checker objects, then consults those checkers in a fixed order.
 * Thresholds are static fields shared by every call, while checkers and per-stream state are
 * rebuilt on each call.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace JalneTec
{
    /// <summary>
    /// Has only static members, and runBotCheck is the single non-private entry point.
    /// </summary>
    internal class BotChecker
    {
        /// <summary>
        /// Passed as the third constructor argument to the keytiming, keypress, keyflight and
        /// sequence checkers. Being static and not readonly, any change here affects every later
        /// call in the process.
        /// </summary>
        static int timingMinValue = 5;
        static int keypressMinValue = 5;
        static int keyflightMinValue = 5;
        static int sequenceMinValue = 5;
        /// <summary>
        /// Keyflight intervals with a standard deviation below this value are flagged in both
        /// keyboard paths, even when the keyflight checker itself does not flag them. A std of -1
        /// or lower never triggers this rule.
        /// </summary>
        static double keyflightMinStd = 5;

        /// <summary>
        /// Scale that keeps five decimal places when sensor doubles are cast to long. For example,
        /// 0.123456 becomes 12345 after truncation.
        /// </summary>
        const double DOUBLE_TO_LONG_PRECISION_CONSTANT = 100000;
        const bool DEBUG = false;

        /// <summary>
        /// Returns the same targetObject it was given, with "isBot" set only when a finder ran. The
        /// payload position depends on the type: index 1 for "c", index 2 for "f" and "fa".
        /// </summary>
        internal static JObject runBotCheck(JArray data, string device, JObject targetObject)
        {
            // An empty array or a non-string first element throws here. This method catches
            // nothing, so the exception reaches the caller.
            string type = data[0].Value<string>();
            if (ModuleFunctions.isRelevantType(type))
            {
                if (type.Equals("c"))
                {
                    // The device comparison is exact and case-sensitive. For "c" data, any device
                    // other than "DESKTOP" leaves targetObject unchanged.
                    if (device.Equals("DESKTOP"))
                    {
                        targetObject = findMouseBot(data.Value<JArray>(1), targetObject);
                    }
                }
                else if (type.Equals("f")
                        || type.Equals("fa"))
                {
                    string context = data[1].Value<string>();

                    // Every device string other than exactly "DESKTOP", including a lowercase
                    // "desktop", takes the mobile path.
                    if (device.Equals("DESKTOP"))
                    {
                        targetObject = findKeyboardBot(data.Value<JArray>(2), targetObject);
                    }
                    else
                    {
                        targetObject = findMobileTextBot(data.Value<JArray>(2), targetObject);
                    }
                }
            }

            return targetObject;
        }

        /// <summary>
        /// Each entry is an array [type, code, time, ...] in which type 0 acts as a press and type
        /// 1 as a release. Extra elements carry sensor data, either as flat numbers or as named
        /// parameter arrays. After one pass it sets targetObject["isBot"] from the first checker in
        /// list order that flags, or from a low keyflight spread.
        /// </summary>
        private static JObject findMobileTextBot(JArray jsonTimings, JObject targetObject)
        {
            // The order of this list is the order the checkers are consulted at the end, so an
            // earlier checker that flags decides the result. The sensor and coordinate checkers
            // are built without a third argument.
            List<GeneralBotChecker> botCheckers = new List<GeneralBotChecker>();
            GeneralBotChecker keyflight = new GeneralBotChecker(GeneralBotChecker.SENSCLASS1, "keyflight", keyflightMinValue);
            botCheckers.Add(keyflight);
            GeneralBotChecker keytiming = new GeneralBotChecker(GeneralBotChecker.SENSCLASS1, "keytimings", timingMinValue);
            botCheckers.Add(keytiming);
            GeneralBotChecker keypress = new GeneralBotChecker(GeneralBotChecker.SENSCLASS0, "keypress", keypressMinValue);
            botCheckers.Add(keypress);
            GeneralBotChecker angle = new GeneralBotChecker(GeneralBotChecker.SENSCLASS1, "angle");
            botCheckers.Add(angle);
            GeneralBotChecker power = new GeneralBotChecker(GeneralBotChecker.SENSCLASS1, "power");
            botCheckers.Add(power);
            GeneralBotChecker accelerometer = new GeneralBotChecker(GeneralBotChecker.SENSCLASS1, "ac");
            botCheckers.Add(accelerometer);
            GeneralBotChecker gyroscope = new GeneralBotChecker(GeneralBotChecker.SENSCLASS1, "gy");
            botCheckers.Add(gyroscope);
            GeneralBotChecker xbutton = new GeneralBotChecker(GeneralBotChecker.SENSCLASS1, "xbutton");
            botCheckers.Add(xbutton);
            GeneralBotChecker ybutton = new GeneralBotChecker(GeneralBotChecker.SENSCLASS1, "ybutton");
            botCheckers.Add(ybutton);
            GeneralBotChecker sequenceTime = new GeneralBotChecker(GeneralBotChecker.SENSCLASS1, "sequence", sequenceMinValue);
            botCheckers.Add(sequenceTime);

            // Per-stream state: lastTime and lastType drive keytiming, lastEvent and lastCode
            // drive keyflight and the repeated-key test, and firstTime and last bound the whole
            // sequence.
            int packetSize = 0;
            double keyDownTime = 0;
            bool isFirst = true;
            long firstTime = 0;
            long last = 0, lastTime = 0, lastEvent = -1, lastCode = 0;

            long lastType = -1;

            // Holds the most recent type 0 time for each code, so a later type 1 with the same
            // code can be turned into a press duration.
            IDictionary<long, double> keyDownMap = new LinkedHashMap<long, double>();                 // keep track of keydowns

            for (int i = 0; i < jsonTimings.Count; i++)
            {
                // An exception from a malformed entry abandons only that entry. Samples it already
                // added stay, but the state updates after the throwing line are skipped.
                try
                {
                    JArray timing = jsonTimings[i].Value<JArray>();
                    bool containParameters = false;

                    // Entries shorter than three elements are skipped before any state changes, so
                    // they affect no interval.
                    if (timing.Count < 3)
                    {
                        continue;
                    }

                    long type = timing[0].Value<long>();
                    long code = timing[1].Value<long>();
                    long time = timing[2].Value<long>();

                    packetSize = timing.Count;

                    long accelerometerMovement = 0;
                    long gyroscopeMovement = 0;
                    long xAccelerationTemp = 0;
                    long yAccelerationTemp = 0;
                    long zAccelerationTemp = 0;
                    long xRotationTemp = 0;
                    long yRotationTemp = 0;
                    long zRotationTemp = 0;

                    //check if has mobile events with parameters, if none add time and event
                    if (packetSize > 3)
                    {
                        // If element 3 reads as an array, the entry uses the named-parameter
                        // layout. If the read throws, the entry is handled as flat numbers.
                        try
                        {
                            timing[3].Value<JArray>();
                            containParameters = true;
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (!containParameters)
                    {
                        //add time and event
                        if (packetSize == 9)
                        {
                            // A flat 9-element type 0 entry supplies elements 7 and 8 to the angle
                            // and power checkers.
                            if (type == 0)
                            {
                                accelerometerMovement = timing.Value<long>(7);
                                angle.addSample(accelerometerMovement);
                                gyroscopeMovement = timing.Value<long>(8);
                                power.addSample(gyroscopeMovement);
                            }
                        }
                        else
                        {
                            if (packetSize > 3 && type == 0)
                            {
                                timing.Value<long>(3);
                            }
                            if (packetSize > 6 && type == 0)
                            {
                                // The accelerometer magnitude is the Euclidean norm of the scaled
                                // axes. For example, x=0.3, y=0.4, z=0 gives 30000, 40000 and 0,
                                // so the sample is 50000.
                                xAccelerationTemp = (long)(timing.Value<double>(4) * DOUBLE_TO_LONG_PRECISION_CONSTANT);
                                yAccelerationTemp = (long)(timing.Value<double>(5) * DOUBLE_TO_LONG_PRECISION_CONSTANT);
                                zAccelerationTemp = (long)(timing.Value<double>(6) * DOUBLE_TO_LONG_PRECISION_CONSTANT);
                                accelerometerMovement = (long)Math.Sqrt(Math.Pow(xAccelerationTemp, 2) + Math.Pow(yAccelerationTemp, 2)
                                        + Math.Pow(zAccelerationTemp, 2));
                                accelerometer.addSample(accelerometerMovement);
                            }
                            if (packetSize > 8 && type == 0)
                            {
                                xRotationTemp = (long)(timing[8].Value<double>() * DOUBLE_TO_LONG_PRECISION_CONSTANT);
                                yRotationTemp = (long)(timing[9].Value<double>() * DOUBLE_TO_LONG_PRECISION_CONSTANT);
                                zRotationTemp = (long)(timing[10].Value<double>() * DOUBLE_TO_LONG_PRECISION_CONSTANT);
                            }
                        }
                    }
                    else
                    {
                        //check what is available in this packet
                        for (int j = 3; j < packetSize; j++)
                        {
                            // Every element from index 3 on must be an array whose first item is a
                            // parameter name or its numeric alias, such as "pt" or "12". A
                            // non-array element throws and abandons the rest of the entry.
                            JArray arrayParameters = timing[j].Value<JArray>();
                            if (arrayParameters.Count == 0)
                            {
                                continue;
                            }

                            string parameterName = arrayParameters.HasValues ? arrayParameters[0].Value<string>() : null;
                            if (parameterName != null)
                            {
                                // touch pressure
                                if (parameterName.Equals("pr") || parameterName.Equals("0"))
                                {
                                    if (type == 0)
                                    {
                                        Double? pressure = arrayParameters[1].Value<Double?>();
                                        if (pressure == null)
                                        {
                                            continue;
                                        }
                                        pressure = DOUBLE_TO_LONG_PRECISION_CONSTANT * pressure;

                                        continue;
                                    }

                                    // touch pressure max
                                }
                                else if (parameterName.Equals("prmax") || parameterName.Equals("2"))
                                {
                                    if (type == 0)
                                    {
                                        Double? pressureMax = arrayParameters[1].Value<Double?>();
                                        if (pressureMax == null)
                                        {
                                            continue;
                                        }
                                        pressureMax = DOUBLE_TO_LONG_PRECISION_CONSTANT * pressureMax;

                                        continue;
                                    }

                                    // touch pressure min
                                }
                                else if (parameterName.Equals("prmin") || parameterName.Equals("3"))
                                {
                                    if (type == 0)
                                    {
                                        Double? pressureMin = arrayParameters[1].Value<Double?>();
                                        if (pressureMin == null)
                                        {
                                            continue;
                                        }
                                        pressureMin = DOUBLE_TO_LONG_PRECISION_CONSTANT * pressureMin;

                                        continue;
                                    }

                                    // touch pressure variation
                                }
                                else if (parameterName.Equals("prvar") || parameterName.Equals("1"))
                                {
                                    if (type == 0)
                                    {
                                        Double? pressureVar = arrayParameters[1].Value<Double?>();
                                        if (pressureVar == null)
                                        {
                                            continue;
                                        }
                                        pressureVar = DOUBLE_TO_LONG_PRECISION_CONSTANT * pressureVar;

                                        continue;
                                    }

                                    // touch coordinates
                                }
                                else if (parameterName.Equals("pt") || parameterName.Equals("12"))
                                {
                                    if (type == 0)
                                    {
                                        // Touch coordinates count only on type 0 entries with
                                        // exactly five items. x and y are truncated toward zero
                                        // before going to the xbutton and ybutton checkers.
                                        if (arrayParameters.Count != 5)
                                        {
                                            continue;
                                        }
                                        long x = (long)arrayParameters[1].Value<Double>();
                                        long y = (long)arrayParameters[2].Value<Double>();
                                        long touch_m = (long)arrayParameters[3].Value<Double>();
                                        long touch_s = (long)arrayParameters[4].Value<Double>();

                                        xbutton.addSample(x);
                                        ybutton.addSample(y);
                                        continue;
                                    }

                                    // accelerometer
                                }
                                else if (parameterName.Equals("ac") || parameterName.Equals("4") || parameterName.Equals("al"))
                                {
                                    // Accelerometer parameters count only on type 1 entries with
                                    // exactly four items. The magnitude stays a double, so 0.3,
                                    // 0.4 and 0 give 50000.0.
                                    if (type == 1)
                                    {
                                        if (arrayParameters.Count != 4)
                                        {
                                            continue;
                                        }
                                        double xa = (arrayParameters[1].Value<Double>() * DOUBLE_TO_LONG_PRECISION_CONSTANT);
                                        double ya = (arrayParameters[2].Value<Double>() * DOUBLE_TO_LONG_PRECISION_CONSTANT);
                                        double za = (arrayParameters[3].Value<Double>() * DOUBLE_TO_LONG_PRECISION_CONSTANT);
                                        double accelerometerMagnitude = Math.Sqrt(Math.Pow(xa, 2) + Math.Pow(ya, 2) + Math.Pow(za, 2));
                                        accelerometer.addSample(accelerometerMagnitude);
                                        continue;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                else if (parameterName.Equals("gy") || parameterName.Equals("8"))
                                {
                                    // Gyroscope components are truncated to long after scaling and
                                    // before the norm, so sub-unit remainders are dropped. Other
                                    // entry types skip the parameter.
                                    if (type == 1)
                                    {
                                        if (arrayParameters.Count != 4)
                                        {
                                            continue;
                                        }
                                        xRotationTemp = (long)(arrayParameters[1].Value<Double>() * DOUBLE_TO_LONG_PRECISION_CONSTANT);
                                        yRotationTemp = (long)(arrayParameters[2].Value<Double>() * DOUBLE_TO_LONG_PRECISION_CONSTANT);
                                        zRotationTemp = (long)(arrayParameters[3].Value<Double>() * DOUBLE_TO_LONG_PRECISION_CONSTANT);
                                        double gyroscopeMagnitude = Math.Sqrt(Math.Pow(xRotationTemp, 2) + Math.Pow(yRotationTemp, 2) + Math.Pow(zRotationTemp, 2));
                                        gyroscope.addSample(gyroscopeMagnitude);
                                        continue;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                            }
                        }
                    }

                    // firstTime comes from the first entry that gets this far, not from the first
                    // entry in the array.
                    if (isFirst)
                    {
                        isFirst = false;
                        firstTime = time;
                    }

                    long timeDifference = time - lastTime;
                    // A key-down that repeats the previous key-down's code gives no keytiming
                    // sample. The first event, while lastType is still -1, has no predecessor and
                    // gives none either.
                    if (lastType != -1 && (type != 0 || lastType != 0 || lastCode != code))
                    {
                        //Don't record action events in the typing reference
                        keytiming.addSample(timeDifference);
                    }
                    // These update for every event that reaches this point, so the next keytiming
                    // interval is measured from this event whatever its type.
                    lastTime = time;
                    lastType = type;

                    last = time;
                    if (type == 0)
                    {
                        // A repeated press of the same code overwrites the stored time, so the
                        // release is measured from the latest press.
                        keyDownMap[code] = time;
                        if (lastEvent != -1)
                        {
                            // Down-to-down interval between successive type 0 events. The first
                            // key-down gives none.
                            keyflight.addSample(time - lastEvent);
                        }
                        lastCode = code;
                        lastEvent = time;
                    }
                    else if (type == 1)
                    {
                        // A key-up with no recorded key-down is ignored, as on desktop.
                        if (!keyDownMap.TryGetValue(code, out keyDownTime))
                        {
                            continue;
                        }
                        // For example, a press of code 30 at 1000 and a release at 1085 give a
                        // keypress sample of 85. The map entry is not removed, so a second release
                        // of code 30 is again measured from 1000.
                        keypress.addSample(time - keyDownTime);
                    }
                }
                catch (Exception)
                {
                }
            }

            // One sample spans the whole stream. For example, a first event at 1000 and a last at
            // 4200 give 3200. A single event, or equal first and last times, gives no sample.
            if (last > firstTime)
            {
                sequenceTime.addSample(last - firstTime);
            }

            bool isBot = false;
            JObject botJSON = new JObject();

            // Checking stops at the first checker that flags. Keyflight gets a second chance to
            // flag through its standard deviation even when isBot() says no.
            foreach (GeneralBotChecker checker in botCheckers)
            {
                bool checkerIsBot = checker.isBot();
                if (checkerIsBot)
                {
                    botJSON[checker.identifier] = checker.sampleValues;
                    isBot = true;
                    break;
                }
                else if (checker.identifier.Equals("keyflight"))
                {
                    // Same rule as the desktop path: a spread below keyflightMinStd marks the
                    // stream as a bot, while -1 or lower is never treated as low.
                    double keyflightStd = checker.getStd();
                    if (keyflightStd > -1 && keyflightStd < keyflightMinStd)
                    {
                        botJSON[checker.identifier] = checker.sampleValues;
                        isBot = true;
                        break;
                    }
                }

            }

            // Only the "isBot" key is written. The caller's object is changed in place and also
            // returned.
            targetObject["isBot"] = isBot;
            return targetObject;
        }

        /// <summary>
        /// Mouse moves ("mm" or "0") become scaled position samples for the MouseBotChecker, and
        /// mouse downs ("md" or "1") become down-to-down intervals. Entries with any other type are
        /// ignored.
        /// </summary>
        private static JObject findMouseBot(JArray jsonTimings, JObject targetObject)
        {
            // The move state starts at -1 and the first mouse down is tracked by a flag, so the
            // first down produces no interval.
            int lastMoveX = -1, lastMoveY = -1;
            long lastMoveTimestamp = -1, lastMouseDownTimestamp = 0;
            bool hasLastMouseDown = false;

            MouseBotChecker mousebot = new MouseBotChecker();
            GeneralBotChecker mouseclickbot = new GeneralBotChecker(GeneralBotChecker.SENSCLASS2, "mouseClick", 5);

            for (int i = 0; i < jsonTimings.Count; i++)
            {
                try
                {
                    JArray data = jsonTimings[i].Value<JArray>();
                    string type = data[0].Value<string>();

                    Sample sample = null;

                    if (type.Equals("mm") || type.Equals("0"))
                    {
                        // Coordinates are multiplied by 100 and truncated to int. For example,
                        // 12.345 becomes 1234. The timestamp is element 3.
                        lastMoveX = (int)(data.Value<double>(1) * 100);
                        lastMoveY = (int)(data.Value<double>(2) * 100);
                        lastMoveTimestamp = data[3].Value<long>();
                        sample = new Sample(lastMoveX, lastMoveY, lastMoveTimestamp);
                        mousebot.addSample(sample);
                    }
                    else if (type.Equals("md") || type.Equals("1"))
                    {
                        // For example, downs at 500, 820 and 1100 give intervals of 320 and 280.
                        long currentMouseDownTimestamp = data[3].Value<long>();
                        if (hasLastMouseDown)
                        {
                            mouseclickbot.addSample(currentMouseDownTimestamp - lastMouseDownTimestamp);
                        }
                        lastMouseDownTimestamp = currentMouseDownTimestamp;
                        hasLastMouseDown = true;
                    }

                }
                catch (Exception)
                {
                }
            }

            bool isBot = false;

            // The movement checker is consulted before the click checker, and either one flagging
            // marks the stream as a bot.
            if (mousebot.isBot())
            {
                isBot = true;
            }
            else if (mouseclickbot.isBot())
            {
                isBot = true;
            }

            targetObject["isBot"] = isBot;
            return targetObject;
        }

        /// <summary>
        /// Each entry is [type, keyCode, timestamp], with 0 as key-down and 1 as key-up. Keytiming,
        /// keypress and keyflight samples are built from it, and the stream is flagged if any
        /// checker flags or the keyflight spread is below keyflightMinStd.
        /// </summary>
        private static JObject findKeyboardBot(JArray jsonTimings, JObject targetObject)
        {
            // Holds the latest down time for each key code. Entries are never removed.
            IDictionary<int, long> keyDownMap = new LinkedHashMap<int, long>();
            int lastKeyCode = 0;
            bool hasKeyDown = false;
            int lastEventType = -1;
            long lastKeyDownTime = 0, lastEventTime = 0;

            GeneralBotChecker keytiming = new GeneralBotChecker(GeneralBotChecker.SENSCLASS1, "keytiming", timingMinValue);
            GeneralBotChecker keypress = new GeneralBotChecker(GeneralBotChecker.SENSCLASS0, "keypress", keypressMinValue);
            GeneralBotChecker keyflight = new GeneralBotChecker(GeneralBotChecker.SENSCLASS1, "keyflight", keyflightMinValue);


            long timeFromLast;
            for (int i = 0; i < jsonTimings.Count; i++)
            {
                try
                {
                    JArray data = jsonTimings[i].Value<JArray>();
                    int type = data[0].Value<int>();
                    int keyCode = data[1].Value<int>();
                    long timestamp = data[2].Value<long>();

                    // For example, a down at 100 followed by an up at 180 gives a keytiming sample
                    // of 80.
                    timeFromLast = timestamp - lastEventTime;

                    // A down that repeats the previous down's key code gives no keytiming sample.
                    // The i > 0 test skips the first array position, which has no predecessor.
                    if (type != 0 || lastEventType != 0 || lastKeyCode != keyCode)
                    {
                        //Don't record action events in the typing reference
                        if (i > 0)
                        {
                            keytiming.addSample(timeFromLast);
                        }
                    }
                    lastEventTime = timestamp;
                    lastEventType = type;

                    if (type == 0)
                    {
                        keyDownMap[keyCode] = timestamp;

                        // Keyflight counts only when the key code changes. Downs of A at 100 and
                        // 130 followed by B at 200 give one sample of 70, because lastKeyDownTime
                        // moves with each repeat.
                        if (lastKeyCode != keyCode)
                        {
                            if (hasKeyDown)
                            {
                                timeFromLast = timestamp - lastKeyDownTime;
                                keyflight.addSample(timeFromLast);
                            }
                        }
                        lastKeyCode = keyCode;
                        hasKeyDown = true;

                        lastKeyDownTime = timestamp;

                    }
                    else if (type == 1)
                    {
                        long keyDownTime = 0;
                        // A key-up with no recorded down for its code produces no keypress sample.
                        bool success = keyDownMap.TryGetValue(keyCode, out keyDownTime);
                        if (!success)
                        {
                            continue;
                        }

                        timeFromLast = timestamp - keyDownTime;
                        keypress.addSample(timeFromLast);
                    }

                }
                catch (Exception)
                {
                }
            }

            // The spread of the keyflight intervals feeds the last check below, after the three
            // checker verdicts.
            double keyflightStd = keyflight.getStd();

            bool isBot = false;

            // Checkers are consulted in this fixed order, and the first flag decides the result.
            if (keytiming.isBot())
            {
                isBot = true;
            }
            else if (keypress.isBot())
            {
                isBot = true;
            }
            else if (keyflight.isBot())
            {
                isBot = true;
            }
            else if (keyflightStd > -1 && keyflightStd < keyflightMinStd)
            {
                isBot = true;
            }

            targetObject["isBot"] = isBot;
            return targetObject;
        }

    }
}
