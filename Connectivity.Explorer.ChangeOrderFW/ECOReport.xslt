<?xml version="1.0" encoding="utf-8"?>
<!-- Turns the change-order summary (COPrintUtil.ECOReport) into a printable HTML page. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:template match="/ECOReport">
    <html>
      <head>
        <title><xsl:value-of select="@title"/></title>
        <style>body{font-family:sans-serif} table{border-collapse:collapse} td,th{border:1px solid #999;padding:2px 6px}</style>
      </head>
      <body>
        <h1><xsl:value-of select="@title"/></h1>
        <p><b><xsl:value-of select="HeaderTitle/@label"/>: </b><xsl:value-of select="HeaderTitle/@value"/></p>
        <p><b><xsl:value-of select="HeaderDescription/@label"/></b></p>
        <xsl:for-each select="HeaderDescription/values/string"><p><xsl:value-of select="."/></p></xsl:for-each>
        <h2><xsl:value-of select="SectionTitles/ECOProperties"/></h2>
        <xsl:call-template name="properties"><xsl:with-param name="list" select="ECOProperties/Property"/></xsl:call-template>
        <xsl:if test="SectionTitles/AssociatedItems">
          <h2><xsl:value-of select="SectionTitles/AssociatedItems"/></h2>
          <xsl:apply-templates select="AssociatedItems/AssociatedRecord"/>
        </xsl:if>
        <xsl:if test="SectionTitles/AssociatedFiles">
          <h2><xsl:value-of select="SectionTitles/AssociatedFiles"/></h2>
          <xsl:apply-templates select="AssociatedFiles/AssociatedRecord"/>
        </xsl:if>
        <xsl:if test="SectionTitles/Properties">
          <h2><xsl:value-of select="SectionTitles/Properties"/></h2>
          <xsl:call-template name="properties"><xsl:with-param name="list" select="Properties/Property"/></xsl:call-template>
        </xsl:if>
        <xsl:if test="SectionTitles/Comments">
          <h2><xsl:value-of select="SectionTitles/Comments"/></h2>
          <table>
            <tr><th>Comment</th><xsl:for-each select="CommentData/HeaderItems/Header"><th><xsl:value-of select="@text"/></th></xsl:for-each></tr>
            <xsl:for-each select="CommentData/Comments/Comment">
              <tr><td><xsl:value-of select="CommentText"/></td><xsl:for-each select="CommentProperties/Property"><td><xsl:value-of select="Value"/></td></xsl:for-each></tr>
            </xsl:for-each>
          </table>
        </xsl:if>
        <xsl:if test="SectionTitles/AttachedFiles">
          <h2><xsl:value-of select="SectionTitles/AttachedFiles"/></h2>
          <table>
            <tr><xsl:for-each select="AttachedFilesData/HeaderItems/Header"><th><xsl:value-of select="@text"/></th></xsl:for-each></tr>
            <xsl:for-each select="AttachedFilesData/AttachedFiles/AttachedFile">
              <tr><xsl:for-each select="AttachedFileProperties/Property"><td><xsl:value-of select="Value"/></td></xsl:for-each></tr>
            </xsl:for-each>
          </table>
        </xsl:if>
        <xsl:if test="SectionTitles/Routing">
          <h2><xsl:value-of select="SectionTitles/Routing"/></h2>
          <table>
            <tr><xsl:for-each select="RoutingData/HeaderItems/Header"><th><xsl:value-of select="@text"/></th></xsl:for-each></tr>
            <xsl:for-each select="RoutingData/Routings/Routing"><tr><td><xsl:value-of select="@user"/></td><td><xsl:value-of select="@roles"/></td></tr></xsl:for-each>
          </table>
        </xsl:if>
      </body>
    </html>
  </xsl:template>
  <xsl:template match="AssociatedRecord">
    <h3><xsl:value-of select="@displayName"/></h3>
    <xsl:call-template name="properties"><xsl:with-param name="list" select="AssociatedProperties/Property"/></xsl:call-template>
  </xsl:template>
  <xsl:template name="properties">
    <xsl:param name="list"/>
    <table><xsl:for-each select="$list"><tr><th><xsl:value-of select="@displayName"/></th><td><xsl:value-of select="Value"/></td></tr></xsl:for-each></table>
  </xsl:template>
</xsl:stylesheet>
