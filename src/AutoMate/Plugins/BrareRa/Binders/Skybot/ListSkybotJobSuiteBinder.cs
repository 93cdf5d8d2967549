namespace AutoMate.Plugins.BrareRa.Binders.Skybot
{
    using System.Collections.Generic;
    using AutoMate.Plugins.BrareRa.Binders;

    /// <summary>
    /// The settings of the step that lists job suites.
    /// </summary>
    public class ListSkybotJobSuiteBinder : SessionBinder
    {
        /// <summary>The task dataset that receives the list, as entered.</summary>
        public string Dataset { get; set; }

        /// <summary>The task dataset that receives the list, resolved.</summary>
        public string RDataset { get; set; }

        /// <summary>The filter rows, one field and value each.</summary>
        public List<ParametersBinder> ParamBinder { get; set; } = new List<ParametersBinder>();
    }
}
