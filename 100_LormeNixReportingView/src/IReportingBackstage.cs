/*
 * Internal contract told when a backstage opens, with whether a document is open and the owning
 * ribbon window, and when it closes.
 */
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace LormeNix.Reporting.View {
	interface IReportingBackstage {
		void BackstageOpening(bool documentOpen, RibbonWindow parentWindow);
		void BackstageClosing();
	}
}
