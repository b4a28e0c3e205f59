<?xml version="1.0" encoding="utf-8"?>
<!-- Shows the upgrade wizard's log (log/event elements) as a table, one row an event. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes" />
  <xsl:template match="/log">
    <html>
      <head>
        <title>Upgrade Wizard Log</title>
        <link rel="stylesheet" type="text/css" href="_UpgradeWizard_Files/UpgradeWizardLog.css" />
      </head>
      <body>
        <h1>Upgrade Wizard Log</h1>
        <table>
          <tr><th></th><th>Action</th><th>Item</th><th>Path</th><th>Message</th></tr>
          <xsl:for-each select="event">
            <tr class="{@type}">
              <td><xsl:if test="@type"><img src="_UpgradeWizard_Files/{@type}.png" alt="{@type}" /></xsl:if></td>
              <td><xsl:value-of select="@action" /></td>
              <td><xsl:value-of select="@name" /></td>
              <td><xsl:value-of select="@path" /></td>
              <td><pre><xsl:value-of select="." /></pre></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
