// Stands in for the Smart Localization plug-in: src/ (GameManager) only imports its namespace and calls nothing.
namespace SmartLocalization { }
