using System;

namespace JalneTec
{
    /// <summary>
    /// Flags mouse moves that no hand makes: a straight line in equal steps, or a constant speed.
    /// Samples are (x, y, time) moves.
    /// </summary>
    internal class MouseBotChecker
    {
        private const int MIN_STEPS = 10;

        private GeneralBotChecker dx = new GeneralBotChecker(GeneralBotChecker.SENSCLASS1, "dx");
        private GeneralBotChecker dy = new GeneralBotChecker(GeneralBotChecker.SENSCLASS1, "dy");
        private GeneralBotChecker dt = new GeneralBotChecker(GeneralBotChecker.SENSCLASS1, "dt");
        private GeneralBotChecker step = new GeneralBotChecker(GeneralBotChecker.SENSCLASS1, "step");
        private Sample previous;
        private int steps;

        /// <summary>
        /// index1 and index2 hold x and y, value the time. Moves that do not change the position
        /// are not steps.
        /// </summary>
        internal void addSample(Sample sample)
        {
            if (previous != null)
            {
                long x = sample.index1 - previous.index1;
                long y = sample.index2 - previous.index2;
                if (x != 0 || y != 0)
                {
                    dx.addSample(x);
                    dy.addSample(y);
                    dt.addSample(sample.value - previous.value);
                    step.addSample(BehavioMath.euclidianDistance(x, y));
                    steps++;
                }
            }
            previous = sample;
        }

        internal bool isBot()
        {
            if (steps < MIN_STEPS)
            {
                return false;
            }
            return (dx.isBot() && dy.isBot()) || (dt.isBot() && step.isBot());
        }
    }
}
