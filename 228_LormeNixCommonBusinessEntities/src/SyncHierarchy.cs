namespace LormeNix.Common.BusinessEntities{
}
