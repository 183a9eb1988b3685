namespace LormeNix.Reporting.ReportEngine.Core
{
	// As RSize is so generic, the lexer will simply gather @ ( ) and numbers, while errors/attempts at
    // using symbols will be detected by parser.
    //
	internal enum RSizeTokenType
	{
		/// <summary>
		/// AtSymbol is fixed at zero and the rest follow in order, so each numeric value depends on
		/// its position.
		/// </summary>
		AtSymbol = 0,
        LParen,
        RParen,
        Divide,
        Plus,
        Minus,
        Star,
        Inches,
        Centimetres,
        Millimetres,
        Points,
        Picas,
        Percent,            // Generic %P   Only used for Parser output
		PercentWidth,       // %PSW %PW
        PercentHeight,      // %PH %PSH
        PercentPage,        // %PP
        PercentPageWidth,   // %PPW 
        PercentPageHeight,  // %PPH
        Number,
		UnknownUnit,
        Whitespace,
		EOF
	}
}
