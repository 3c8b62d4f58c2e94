/*
 * An installer found at install time through RunInstaller(true). It registers one performance
 * counter category holding a counter for each description in
 * PerformanceCounterManager.Singleton.m_CounterDescriptions, copying name, type and help.
 * InitializeComponent creates the PerformanceCounterInstaller and adds it to Installers. It must
 * run first in the constructor, since the field is null until then.
 */
using System;
using System.Configuration.Install;
using System.ComponentModel;
using System.Diagnostics;


namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	[RunInstaller(true)]
	public class CounterInstaller : System.Configuration.Install.Installer
	{
        private System.Diagnostics.PerformanceCounterInstaller SICAM_PAS_UI;
    
		private System.ComponentModel.Container components = null;

		public CounterInstaller()
		{
			InitializeComponent();

            // Sets the same category name InitializeComponent already set, and adds the help text
            // shown for the category.
            SICAM_PAS_UI.CategoryName = "SICAM PAS UI";
            SICAM_PAS_UI.CategoryHelp = "This category holds all PerformanceCounter for SICAM PAS UI.";

            foreach (PerformanceCounterManager.PerformanceCounterDescription perfCounterDescription in PerformanceCounterManager.Singleton.m_CounterDescriptions) 
                {
                // One CounterCreationData per description; the category gets as many counters as
                // the manager lists.
                CounterCreationData counter = new CounterCreationData();
                counter.CounterName = perfCounterDescription.Name;
                counter.CounterType = perfCounterDescription.Type;
                counter.CounterHelp = perfCounterDescription.Help;
                SICAM_PAS_UI.Counters.Add(counter);
                }
		}


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
          if( disposing )
            {
            if(components != null)
                components.Dispose();
            }
          base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SICAM_PAS_UI = new System.Diagnostics.PerformanceCounterInstaller();
            // 
            // SICAM_PAS_UI
            // 
            this.SICAM_PAS_UI.CategoryName = "SICAM PAS UI";
            // 
            // CounterInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
                                                                                     this.SICAM_PAS_UI});

		}
		#endregion
	}
}
