/*
 * Holds a framing model together with its dynamic property calculators and the broken rules found
 * for it, all set once through the constructor and exposed read-only.
 */
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Foundation.Validation;
using LormeNix.Integration.FramingModel;
using LormeNix.ModelApp.Interfaces;
using System;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Services.ImportSync;

[Serializable]
internal class ModelInfo : IModelInfo
{
    private IFramingModel framingModel;
    private IEnumerable<IDynamicPropertyCalculator> dynamicPropertyCalculators;
    private IEnumerable<BrokenRule> brokenRules;

    public IFramingModel FramingModel
    {
        get { return framingModel; }
    }

    public IEnumerable<IDynamicPropertyCalculator> DynamicPropertyCalculators
    {
        get { return dynamicPropertyCalculators; }
    }

    public IEnumerable<BrokenRule> BrokenRules
    {
        get { return brokenRules; }
    }

    /// <summary>
    /// Keeps the three references as given, with no null checks or copying, so later changes to a
    /// passed collection show through the matching property.
    /// </summary>
    public ModelInfo(IFramingModel framingModel, IEnumerable<IDynamicPropertyCalculator> dynamicPropertyCalculators, IEnumerable<BrokenRule> brokenRules)
    {
        this.framingModel = framingModel;
        this.dynamicPropertyCalculators = dynamicPropertyCalculators;
        this.brokenRules = brokenRules;
    }
}
