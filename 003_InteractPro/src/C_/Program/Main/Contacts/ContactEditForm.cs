/*
 * Manages the phone-number rows of the contact edit form. Each PhoneEntry wraps one row's controls
 * in a TableLayoutPanel: a primary checkbox, a type combo box, a number text box and a remove
 * link. Edits to the text fields call the form's verify callback and then recompute validity,
 * which drives the checkbox. The remove link and checkbox changes report the row's current index
 * back to callbacks the form assigns. IsNumberAvailable tests a type text against every valid row.
 */
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI.Framework.Contacts.Validation;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Core.OutlookAccess;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contact;
using Fensatix.Interact.UI.Framework.Contacts.Gallery;
using System.Windows.Forms;
using Singletons;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public partial class ContactEditForm : BrandedForm
    {
        /// <summary>
        /// True when each valid row's type text differs from the argument; an empty argument
        /// returns false once any row is valid, and with no rows the result is true.
        /// </summary>
        private bool IsNumberAvailable(string number)
        {
            return phoneEntries.All(i => (i.TypeText != number && number != string.Empty) || !i.IsValid);
        }

        private class PhoneEntry
        {
            /// <summary>
            /// Callbacks are set by the form after construction, so events raised before that reach
            /// null handlers, which every invoke site checks for.
            /// </summary>
            readonly CheckBoxX checkBox;
            readonly ComboBoxEx typeComboBox;
            readonly TextBoxX numberTextBox;
            readonly ClickableLabel removeLabel;
            /// <summary>
            /// Starts at 0 and holds the last row given to PlaceInLayout; every callback receives
            /// this value.
            /// </summary>
            int rowIndex;
            Action<int> removeRowHandler;
            Action verifyHandler;
            Action<int> defaultCheckedHandler;

            public PhoneEntry(CheckBoxX setPrimary, ComboBoxEx typeCombo, TextBoxX phoneNumberTextBox, ClickableLabel removeRowLabel)
            {
                checkBox = setPrimary;
                typeComboBox = typeCombo;
                numberTextBox = phoneNumberTextBox;
                removeLabel = removeRowLabel;
                removeLabel.LinkClicked += HandleRemoveClicked;
                numberTextBox.TextChanged += HandleTextChanged;
                typeComboBox.TextChanged += HandleTextChanged;
                checkBox.CheckValueChanged += HandleCheckValueChanged;
                // Brings the checkbox's enabled state in line with the initial contents before any
                // edit happens.
                UpdateState();
            }

            void HandleTextChanged(object sender, EventArgs eventArgs)
            {
                // The verify callback runs before UpdateState, so the form checks the row before
                // its checkbox is re-enabled or reset.
                verifyHandler?.Invoke();
                UpdateState();
            }

            public bool IsChecked
            {
                get => checkBox.Checked;
                set => checkBox.Checked = value;
            }

            public string TypeText
            {
                get => typeComboBox.Text;
                // When the value equals the string form of a TypeMap value, the combo shows that
                // entry's key instead; any other text is shown unchanged.
                set => typeComboBox.Text = TypeMap.Values.Any(t => t.ToString() == value) ? TypeMap.First(t => t.Value.ToString() == value).Key : value;
            }

            public string Number
            {
                get => numberTextBox.Text;
                set => numberTextBox.Text = value;
            }

            /// <summary>
            /// With a type entered, validity compares whether the number, stripped of its region
            /// code, is blank against a value read from EmbeddedBinaryReader; with a blank type it
            /// is a flag from the same reader.
            /// </summary>
            public bool IsValid => !string.IsNullOrWhiteSpace(TypeText)
                ? (string.IsNullOrWhiteSpace(Number.RemoveRegionCode()) ? 1 : 0) == EmbeddedBinaryReader.ReadInt32(426252)
                : EmbeddedBinaryReader.ReadInt32(426256) != 0;

            public Action<int> RemoveRowAction
            {
                private get => removeRowHandler;
                set => removeRowHandler = value;
            }

            public Action VerifyControls
            {
                private get => verifyHandler;
                set => verifyHandler = value;
            }

            public Action<int> DefaultCheckedAction
            {
                private get => defaultCheckedHandler;
                set => defaultCheckedHandler = value;
            }

            /// <summary>
            /// Type texts that are not TypeMap keys fall back to a type read from the reader, so
            /// free-typed text never fails the lookup.
            /// </summary>
            public PhoneNumberType SelectedType => !TypeMap.ContainsKey(TypeText) ? (PhoneNumberType)EmbeddedBinaryReader.ReadInt32(426260) : TypeMap[TypeText];

            public bool RemoveLabelVisible
            {
                set => removeLabel.Visible = value;
            }

            void UpdateState()
            {
                checkBox.Enabled = IsValid;
                // Invalid rows get a disabled checkbox, and their Checked value is forced to a
                // flag from the reader.
                if (!IsValid)
                {
                    checkBox.Checked = EmbeddedBinaryReader.ReadInt32(426264) != 0;
                }
            }

            public void DisposeControls()
            {
                // Events stay attached and nothing is removed from the panel here; later property
                // reads touch disposed controls.
                checkBox.Dispose();
                typeComboBox.Dispose();
                numberTextBox.Dispose();
                removeLabel.Dispose();
            }

            public void PlaceInLayout(int row, TableLayoutPanel tableLayout)
            {
                // A new entry has rowIndex 0, so a first call with row 0 returns here without
                // adding any controls.
                if (rowIndex == row)
                {
                    return;
                }
                // Above the threshold the controls are taken to be in the panel already and are
                // only moved; otherwise they are added at reader-supplied columns.
                if (rowIndex > EmbeddedBinaryReader.ReadInt32(426268))
                {
                    tableLayout.SetCellPosition(checkBox, new TableLayoutPanelCellPosition(EmbeddedBinaryReader.ReadInt32(426272), row));
                    tableLayout.SetCellPosition(typeComboBox, new TableLayoutPanelCellPosition(EmbeddedBinaryReader.ReadInt32(426276), row));
                    tableLayout.SetCellPosition(numberTextBox, new TableLayoutPanelCellPosition(EmbeddedBinaryReader.ReadInt32(426280), row));
                    tableLayout.SetCellPosition(removeLabel, new TableLayoutPanelCellPosition(EmbeddedBinaryReader.ReadInt32(426284), row));
                }
                else
                {
                    tableLayout.Controls.Add(checkBox, EmbeddedBinaryReader.ReadInt32(426288), row);
                    tableLayout.Controls.Add(typeComboBox, EmbeddedBinaryReader.ReadInt32(426292), row);
                    tableLayout.Controls.Add(numberTextBox, EmbeddedBinaryReader.ReadInt32(426296), row);
                    tableLayout.Controls.Add(removeLabel, EmbeddedBinaryReader.ReadInt32(426300), row);
                }
                // Recorded so that later remove and checkbox callbacks report the new row.
                rowIndex = row;
            }

            void HandleRemoveClicked(object sender, EventArgs eventArgs)
            {
                // Controls are disposed before the callback, so the form's handler receives the
                // index of a row that has no live controls.
                DisposeControls();
                removeRowHandler?.Invoke(rowIndex);
            }

            void HandleCheckValueChanged(object sender, EventArgs eventArgs)
            {
                // The delegate is copied once so the null check and the call use the same
                // instance; it runs on both checking and unchecking.
                var setPrimaryAction = defaultCheckedHandler;
                if (setPrimaryAction == null)
                {
                    return;
                }
                setPrimaryAction(rowIndex);
            }
        }
    }
}
