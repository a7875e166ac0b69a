using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace EVLEVAN.DataBoss.Forms
{
    public partial class Main : XtraForm
    {
		internal static void SetLabelAutoSizeMode(LabelControl label, LabelAutoSizeMode mode) => label.AutoSizeMode = mode;

		internal static EditorButtonCollection GetButtons(RepositoryItemButtonEdit item) => item.Buttons;

		internal static EditorButton CreateEditorButton() => new EditorButton();

		internal static void AddEditorButtons(EditorButtonCollection buttons, EditorButton[] items) => buttons.AddRange(items);

		internal static void SetTextEditStyle(RepositoryItemButtonEdit item, TextEditStyles style) => item.TextEditStyle = style;

		internal static void AddButtonClickHandler(ButtonEdit edit, ButtonPressedEventHandler handler) => edit.ButtonClick += handler;

		internal static void AddTextChangedHandler(Control control, EventHandler handler) => control.TextChanged += handler;

		internal static void SetPasswordChar(RepositoryItemTextEdit item, char passwordChar) => item.PasswordChar = passwordChar;

		internal static void SetAutoSize(Control control, bool value) => control.AutoSize = value;

		internal static EditorButton CreatePredefinedEditorButton(ButtonPredefines kind) => new EditorButton(kind);

		internal static void SetIsFloatValue(RepositoryItemSpinEdit item, bool value) => item.IsFloatValue = value;

		internal static MaskProperties GetMask(RepositoryItemTextEdit item) => item.Mask;

		internal static void SetEditMask(MaskProperties mask, string editMask) => mask.EditMask = editMask;

		internal static string GetResourceString(ResourceManager resources, string name) => resources.GetString(name);

		internal static AppearanceObject GetAppearance(BaseStyleControl control) => control.Appearance;

		internal static Font CreateFont(string familyName, float emSize, FontStyle style, GraphicsUnit unit, byte charSet) => new Font(familyName, emSize, style, unit, charSet);

		internal static void SetAppearanceFont(AppearanceObject appearance, Font font) => appearance.Font = font;

		internal static void SetAppearanceForeColor(AppearanceObject appearance, Color color) => appearance.ForeColor = color;

		internal static void SetUseFont(AppearanceOptions options, bool value) => options.UseFont = value;

		internal static void SetUseForeColor(AppearanceOptions options, bool value) => options.UseForeColor = value;

		internal static UserLookAndFeel GetLookAndFeel(BaseControl control) => control.LookAndFeel;

		internal static void SetSkinName(UserLookAndFeel lookAndFeel, string skinName) => lookAndFeel.SkinName = skinName;

		internal static void SetShowFocusRectangle(SimpleButton button, DefaultBoolean value) => button.ShowFocusRectangle = value;

		internal static void SetAllowFocus(SimpleButton button, bool value) => button.AllowFocus = value;

		internal static void SetDialogResult(BaseButton button, DialogResult result) => button.DialogResult = result;

		internal static void SetMultiline(TextBoxBase textBox, bool value) => textBox.Multiline = value;

		internal static void SetReadOnly(TextBoxBase textBox, bool value) => textBox.ReadOnly = value;

		internal static LabelControlAppearanceObject GetLabelAppearance(LabelControl label) => label.Appearance;

		internal static LabelControlAppearanceOptions GetLabelAppearanceOptions(LabelControlAppearanceObject appearance) => appearance.Options;

		internal static void SetMargin(Control control, Padding margin) => control.Margin = margin;

		internal static Font CreateSimpleFont(string familyName, float emSize) => new Font(familyName, emSize);

		internal static void SetUseTextOptions(AppearanceOptions options, bool value) => options.UseTextOptions = value;

		internal static TextOptions GetTextOptions(AppearanceObject appearance) => appearance.TextOptions;

		internal static void SetHAlignment(TextOptions options, HorzAlignment alignment) => options.HAlignment = alignment;

		internal static HyperlinkLabelControlAppearanceObject GetHyperlinkAppearance(HyperlinkLabelControl label) => label.Appearance;

		internal static HyperlinkLabelControlAppearanceOptions GetHyperlinkAppearanceOptions(HyperlinkLabelControlAppearanceObject appearance) => appearance.Options;

		internal static void AddHyperlinkClickHandler(LabelControl label, HyperlinkClickEventHandler handler) => label.HyperlinkClick += handler;

		internal static UserLookAndFeel GetDefaultLookAndFeel(DefaultLookAndFeel defaultLookAndFeel) => defaultLookAndFeel.LookAndFeel;

		internal static AppearanceObject GetFormAppearance(XtraForm form) => form.Appearance;

		internal static void SetAutoScaleDimensions(ContainerControl control, SizeF dimensions) => control.AutoScaleDimensions = dimensions;

		internal static void SetAutoScaleMode(ContainerControl control, AutoScaleMode mode) => control.AutoScaleMode = mode;

		internal static void SetClientSize(Form form, Size size) => form.ClientSize = size;

		internal static Control.ControlCollection GetControls(Control control) => control.Controls;

		internal static void SetFormBorderStyle(Form form, FormBorderStyle style) => form.FormBorderStyle = style;

		internal static void SetIcon(Form form, Icon icon) => form.Icon = icon;

		internal static void SetMaximizeBox(Form form, bool value) => form.MaximizeBox = value;

		internal static void SetName(Control control, string name) => control.Name = name;

		internal static void SetStartPosition(Form form, FormStartPosition position) => form.StartPosition = position;

		internal static void AddLoadHandler(Form form, EventHandler handler) => form.Load += handler;

		internal static void EndComponentInit(ISupportInitialize component) => component.EndInit();

		internal static void ResumeControlLayout(Control control, bool performLayout) => control.ResumeLayout(performLayout);

		internal static void PerformControlLayout(Control control) => control.PerformLayout();

		internal static void ResumeFormLayout(XtraForm form, bool performLayout) => form.ResumeLayout(performLayout);
	}
}
