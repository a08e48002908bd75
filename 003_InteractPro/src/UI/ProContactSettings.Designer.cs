#pragma warning disable 1591

namespace Fensatix.Interact.UI {
   using System.ComponentModel;
   
   public partial class ProContactSettings : ConfigurationPanel
   {
      IContainer components;
    protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
            components.Dispose();
         Singletons.ControlDisposer.Dispose(this, disposing);
      }
   }}
