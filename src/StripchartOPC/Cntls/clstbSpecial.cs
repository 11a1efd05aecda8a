/*
 * A TextBox that, while isNumeric is set, clamps parsed text into LowLimit..HighLimit and keeps
 * the last valid number in Value. It rewrites the text to that number when validating or when the
 * text changes without focus. Keyboard focus or the first click selects all the text, and Enter
 * moves to the next control and validates.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace StripchartOPC.Cntls
{
    public class clstbSpecial : TextBox 
    {
        private bool MouseClicked = false;
        private double _LowLimit;
        private double _HighLimit;
        private bool _isNumeric;
        private double _Value;

        public double LowLimit
        {
            get { return _LowLimit; }
            set { _LowLimit = value; }
        }

        public double HighLimit
        {
            get { return _HighLimit; }
            set { _HighLimit = value; }
        }

        public bool isNumeric
        {
            get { return _isNumeric; }
            set { _isNumeric = value; }
        }

        /// <summary>
        /// Stored only through validation: the text is set and validating runs, so a value outside
        /// the limits is clamped; for example, 150 with HighLimit 100 becomes 100.
        /// </summary>
        public double Value
        {
            get { return _Value; }
            set
            {
                this.Text = value.ToString();
                this.OnValidating( new CancelEventArgs() );
                this.OnValidated( new EventArgs() );
            }
        }
        
        public clstbSpecial()
            : base()
        {
            _LowLimit = -999999999;
            _HighLimit = 999999999;
            _isNumeric = true;
        }

        protected override void OnTextChanged( EventArgs e )
        {
            // Runs only while unfocused, so typing is not rewritten mid-entry. Text that fails to
            // parse is replaced by the last valid Value, so "abc" reverts to the previous number.
            if ( isNumeric && !this.Focused )
            {
                double temp;
                if ( double.TryParse( this.Text, out temp ) )
                {
                    if ( temp < _LowLimit )
                        _Value = _LowLimit;
                    else if ( temp > _HighLimit )
                        _Value = _HighLimit;
                    else
                        _Value = temp;
                }
                this.Text = _Value.ToString();
                this.Invalidate();
            }
            base.OnTextChanged( e );
        }

        protected override void OnGotFocus( EventArgs e )
        {
            // A mouse click would reset the selection, so when a button is down, select-all is
            // left to OnMouseUp.
            if ( MouseButtons == MouseButtons.None )
                this.SelectAll();
            base.OnGotFocus( e );
        }

        protected override void OnLeave( EventArgs e )
        {
            MouseClicked = false;
            base.OnLeave( e );
        }

        protected override void OnMouseUp( MouseEventArgs mevent )
        {
            // Only the first click of each focus visit selects all, and not when the user has
            // dragged a selection; OnLeave resets the flag.
            if ( !MouseClicked && this.SelectionLength == 0 )
            {
                MouseClicked = true;
                this.SelectAll();
            }
            base.OnMouseUp( mevent );
        }
    
        protected override void OnKeyPress( KeyPressEventArgs e )
        {
            if ( e.KeyChar == (char)Keys.Enter )
            {
                e.Handled = true; //Important: this keypress will not get passed on!
                // Focus moves to the next control in tab order, then the clamp runs directly.
                if ( this.Parent.GetNextControl( this, true ) != null )
                    this.Parent.GetNextControl( this, true ).Select();
                this.OnValidating( new CancelEventArgs() );
                this.OnValidated( new EventArgs() );
                if ( this.Parent != null )
                    this.Parent.Invalidate();
            }

            base.OnKeyPress( e );
        }

        protected override void OnValidating( System.ComponentModel.CancelEventArgs e )
        {
            // The same clamp as in OnTextChanged, but applied regardless of focus; with isNumeric
            // false, the text is left untouched.
            if ( isNumeric )
            {
                double temp;
                if ( double.TryParse( this.Text, out temp ) )
                {
                    if ( temp < _LowLimit )
                        _Value = _LowLimit;
                    else if ( temp > _HighLimit )
                        _Value = _HighLimit;
                    else
                        _Value = temp;
                }
                this.Text = _Value.ToString();
            }

            base.OnValidating( e );
        }
    }
}
