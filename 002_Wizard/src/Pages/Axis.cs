using Direction = Wizard.Pages.Data.Direction;

namespace Wizard.Pages
{
    /// <summary>
    /// One motor axis of the machine, as the axis configuration and homing pages edit it.
    /// </summary>
    public class Axis
    {
        /// <summary>
        /// The controller's step rate in steps per second. It bounds every axis's max rate.
        /// </summary>
        public static double StepFrequency = 60000;

        /// <summary>
        /// 1-based, so axis n stands at index n - 1 of Data.Axes.
        /// </summary>
        public int AxisNumber { get; set; }

        /// <summary>
        /// 'N' means no motor on this axis.
        /// </summary>
        public char Label { get; set; }
        public AxisMotionType LinearOrRotary { get; set; }
        public double StepsPerRev { get; set; }
        public double TurnRatio { get; set; }
        public double LashComp { get; set; }
        public double FastJogRate { get; set; }
        public double SlowJogRate { get; set; }
        public double MaxRate { get; set; }
        public double AccelRate { get; set; }
        public bool AxisReversed { get; set; }
        public Direction HomingDirection { get; set; }
        public int HomePriority { get; set; }

        /// <summary>
        /// The software travel limits, from home: the plus limit 0 or more, the minus limit 0 or
        /// less.
        /// </summary>
        public double PlusTravelLimit { get; set; }
        public double MinusTravelLimit { get; set; }

        /// <summary>
        /// A slaved axis moves with its partner, so it takes the partner's motion settings. Its
        /// number, label, direction reversal and home sequence stay its own. A null partner leaves
        /// it as it is.
        /// </summary>
        public void PairWithAxis(Axis partner)
        {
            if (partner == null)
                return;
            LinearOrRotary = partner.LinearOrRotary;
            StepsPerRev = partner.StepsPerRev;
            TurnRatio = partner.TurnRatio;
            LashComp = partner.LashComp;
            FastJogRate = partner.FastJogRate;
            SlowJogRate = partner.SlowJogRate;
            MaxRate = partner.MaxRate;
            AccelRate = partner.AccelRate;
            HomingDirection = partner.HomingDirection;
        }
    }
}
