using System.Linq;

namespace LormeNix.Reporting.ReportEngine.Core
{
	internal enum RSizeStructureType
	{
		// Syntax structure - grammar is
        //      <RSize	>        ::=     <Expression>
        //                          |   <@ColumnReference>
        //                          |   <ColumnSize>    -> No output from Col Sizing stuff
        //      <Expression>	     ::=     <Term>
	      //			              |   <Expression> + <Term>
		    //			              |   <Expression> - <Term>
        //      <Term>               ::=     <Factor>
        //                          |   <Term> * <Factor>
        //                          |   <Term> / <Factor>
        //      <Factor>             ::=     Unit
        //                          |   Number <Unit>
        //                          |   Number @PercentAsWhole <Unit>    -> No output from Percent AST stuff
        //                          |   ( <Expression> )
        //      <Unit>               ::=     Unknown Unit
        //                          |   in | cm | mm | pt | pc                -> Inches | CM | MM | Points | Picas
        //                          |   px | twips                           -> Pixels | Twips
        //                          |   *                                   -> Star
        //                          |   %PS  | %PSW | %PSH | %PW | %PH ...   -> Percent (Any Side)      
		//
        //	<ColumnSize		>	::=		@<Number>
        //		
        //  <ColumnReference>	::=		@<Number>
		//

		CompleteSentence,
		/// <summary>
		/// Each member from Expression on names a rule of the grammar above. Adding a grammar rule
		/// needs a matching member here.
		/// </summary>
		Sentence,
		Expression,
		Term,
		Factor,
		/// <summary>
		/// RSize is the top rule. It covers an expression, a column reference or a column size.
		/// </summary>
		RSize,
		ColumnSize,
		Unit
	}
}
